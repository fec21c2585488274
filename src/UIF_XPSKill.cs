/*
 * Spawns a ResMgr.solidData.uie_xp effect under this panel and gives it the eye texture, then sets
 * the icon if one is given and the name text. It fades in, waits duration seconds of real time,
 * fades out and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UIF_XPSkill : MonoBehaviour
{
    public void ShowText(Texture eyeTex, Sprite iconSprite, string content, float duration)
    {
        var ui = ResMgr.CreateObject<ReplaceTexture>(transform, ResMgr.solidData.uie_xp);
        if (ui) { ui.SetMainTex(eyeTex); }
        if (iconSprite)
        {
            transform.Find("Icon").GetComponent<Image>().sprite = iconSprite;
        }

        transform.Find("Name").GetComponent<Text>().text = content;
        StartCoroutine(FadeInOut(duration));
    }

    //渐出渐出
    IEnumerator FadeInOut(float duration)
    {
        gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, 0.2f, null);
        yield return new WaitForSecondsRealtime(duration);
        // A second UIF_Fade is added for the fade out instead of reusing the first.
        gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.5f, () =>
        {
            GameObject.Destroy(gameObject);
        });
    }
}
