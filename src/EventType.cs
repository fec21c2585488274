/// <summary>
/// Event ids in ResMgr.gevent set by items: MoneyGrow while a 聚宝盆 is worn, Repice while medicine
/// making runs.
/// </summary>
public static class EventType
{
    public const int MoneyGrow = (int)FunEvent.聚宝盆;
    public const int Repice = (int)FunEvent.制药开始;
}
