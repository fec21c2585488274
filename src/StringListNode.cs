using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text row: the first Text of the row gets the title, the second (if any) the tip.
/// </summary>
public class StringListNode : ListView.INode
{
    string _title;
    string _tip;

    public StringListNode(string text) : this(text, string.Empty)
    {
    }

    public StringListNode(string title, string tip)
    {
        _title = title;
        _tip = tip;
    }

    public void Init(Transform tr)
    {
        // Inactive ones too: the rows of a page that is not shown are filled as well.
        Text[] texts = tr.GetComponentsInChildren<Text>(true);
        texts[0].text = _title;
        if (texts.Length > 1)
            texts[1].text = _tip;
    }
}
