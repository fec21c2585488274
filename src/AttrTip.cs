/// <summary>
/// Display name of an attribute; the enum names are the Chinese labels.
/// </summary>
public static class AttrTip
{
    public static string tip(this AttrType t)
    {
        return t.ToString();
    }
}
