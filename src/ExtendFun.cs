using UnityEngine;

public static class ExtendFun
{
    /// <summary>
    /// The height is dropped, so (1, 2, 3) becomes (1, 3) on the ground plane.
    /// </summary>
    public static Vector2 ToGround(this Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }
}
