/// <summary>
/// Display name of a quest type; the enum names are the Chinese labels.
/// </summary>
public static class QuestTypeTip
{
    public static string tip(this QuestType t)
    {
        return t.ToString();
    }
}
