using UnityEngine;



// 用来存放游戏中 数据结构集合
public class DataSet : ScriptableObject
{
    /// <summary>
    ///  说明
    /// </summary>
    public string 注释;

    /// <summary>
    /// Item data assets assigned in the inspector.
    /// </summary>
    [Header("数据项列表")]
    public ItemData[] m_Items;
}
