using UnityEngine;

public static class DbgHelper
{
    /// <summary>
    /// A debug break point; headless it only logs.
    /// </summary>
    public static void Pause()
    {
        Debug.LogWarning("DbgHelper.Pause");
    }
}
