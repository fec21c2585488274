/*
 * Sets the renderer material's main texture, ignoring a null texture.
 */
using UnityEngine;

public class ReplaceTexture : MonoBehaviour
{
    public void SetMainTex (Texture tex)
    {
        if (tex)
            GetComponent<Renderer> ().material.mainTexture = tex;
    }
}
