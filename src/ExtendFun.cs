/*
 * Extension helpers that project a 3D point onto the horizontal plane, set a color's alpha and
 * shuffle a list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExtendFun
{
    public static Vector2 ToGround(this Vector3 v)
    {
        // Drops y: (1, 5, 2) becomes (1, 2), with the world z carried in Vector2.y.
        return new Vector2(v.x, v.z);
    }

    public static Color SetAlpha(this Color c, float a)
    {
        // Color is a struct, so only the returned copy changes; callers must assign the result.
        c.a = a;
        return c;
    }

    /// <summary>
    /// Shuffles the list in place and returns it.
    /// </summary>
    public static List<T> RandOrder<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Unity's integer Random.Range excludes its max, so i + 1 lets j equal i, which a
            // Fisher–Yates pass needs.
            int j = Random.Range(0, i + 1);
            T t = list[i];
            list[i] = list[j];
            list[j] = t;
        }
        return list;
    }
}
