/// <summary>
/// Display name of a special state; the enum names are the Chinese labels.
/// </summary>
public static class SpeStateTip
{
    public static string tip(this SpeState s)
    {
        return s.ToString();
    }
}
