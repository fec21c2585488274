using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 制药面板: remembers which plate holds which material (RPG_FormulaStoke) and shows the score in
/// its "Score" Text.
/// </summary>
public class UIF_ZhiYao : MonoBehaviour
{
    // A plate holds one material; laying a new one on it replaces the old.
    Dictionary<GameObject, ItemMaterialData> _panzi = new Dictionary<GameObject, ItemMaterialData>();

    public void AddMat(ItemMaterialData mat, GameObject panzi)
    {
        _panzi[panzi] = mat;
    }

    /// <summary>
    /// The first plate holding the material, or null.
    /// </summary>
    public GameObject QueryPanZiByMat(ItemMaterialData mat)
    {
        foreach (var n in _panzi)
        {
            if (n.Value == mat)
                return n.Key;
        }
        return null;
    }

    public void SetScore(int score)
    {
        transform.Find("Score").GetComponent<Text>().text = score.ToString();
    }
}
