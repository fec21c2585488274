/// <summary>
/// A ListView of CheckBtnListNode rows with one selected row. As in BagView, hovering a row
/// selects it; the click still goes up to the owner as OnDragButtonClicked.
/// </summary>
public class SelListView : ListView
{
    CheckButton _sel;

    void OnDragButtonSelected(CheckButton p)
    {
        if (_sel)
            _sel.OnDeselect(p);
        _sel = p;
        _sel.OnSelect();
    }
}
