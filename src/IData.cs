/*
 * Base asset with ID and Name; SortID defaults to ID.
 */
using UnityEngine;

public class IData : ScriptableObject {
    [Header("Base属性")]
    public int ID;
    public string Name;

    public virtual int SortID {
        get {
            return ID;
        }
    }
}
