/*
 * Turns a full asset path into the Resources-relative, extension-free path that Resources.Load
 * expects, and loads the asset of type T with it.
 */
using System;
using UnityEngine;

namespace RPGBase
{
    public class ResLoader
    {
        public static T Load<T>(string fullPath) where T : UnityEngine.Object
        {
            string rootPath = "Resources/";
            // Finds the first Resources/ in the path; a path without it logs an error and returns
            // null.
            int idx = fullPath.IndexOf(rootPath);
            if (idx < 0) { Debug.LogError("暂时只支持Resource加载: " + fullPath); return null; }
            // E.g. .../Assets/Resources/Panels/UIRoot.prefab becomes Panels/UIRoot. The cut is at
            // the first dot after Resources/, so a dot in a folder name shortens the path, and a
            // path with no dot throws ArgumentOutOfRangeException.
            string resPath = fullPath.Substring(idx + rootPath.Length); resPath = resPath.Substring(0, resPath.IndexOf('.'));
            // Null when no asset of type T exists at that path.
            return Resources.Load<T>(resPath);
        }

        public static T EditorLoad<T>(string fullPath) where T : UnityEngine.Object
        {
            string newPath = fullPath.Substring(Application.dataPath.Length);
            return null;
        }

        public static void Recycle()
        {

        }
    }
}
