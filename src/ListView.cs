using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of rows copied from a template child. The template and the invalid child are looked up by
/// name under the ScrollRect's content, else under this object. The template is hidden, rows are
/// placed beside it, and the invalid child shows only while the list is empty.
/// </summary>
public class ListView : MonoBehaviour
{
    public interface INode
    {
        void Init(Transform tr);
    }

    Func<List<INode>> _getData;
    Transform _template;
    Transform _invalid;
    List<GameObject> _rows = new List<GameObject>();

    /// <summary>
    /// bRefrash fills the list at once.
    /// </summary>
    public void Init(bool bRefrash, Func<List<INode>> getData, string templateName, string invalidName)
    {
        _getData = getData;
        _template = FindByName(templateName);
        _template.gameObject.SetActive(false);
        _invalid = FindByName(invalidName);
        if (bRefrash)
            Refrash();
    }

    Transform FindByName(string name)
    {
        ScrollRect sr = GetComponent<ScrollRect>();
        Transform t = sr ? sr.content.Find(name) : null;
        return t ? t : transform.Find(name);
    }

    /// <summary>
    /// Pulls the data again and rebuilds every row, named "Item (i)".
    /// </summary>
    public void Refrash()
    {
        _rows.ForEach(x => Destroy(x));
        _rows.Clear();

        List<INode> nodes = _getData();
        for (int i = 0; i < nodes.Count; i++)
        {
            Transform row = Instantiate(_template);
            row.name = string.Format("Item ({0})", i);
            row.SetParent(_template.parent, false);
            row.gameObject.SetActive(true);
            _rows.Add(row.gameObject);
            nodes[i].Init(row);
        }

        if (_invalid)
            _invalid.gameObject.SetActive(nodes.Count == 0);
    }
}
