/// <summary>
/// Data flags in ResMgr.gevent. 数据_极北碑解锁 is the 聚宝盆 flag that the equipped 法宝 sets
/// (EventType.MoneyGrow). The BOOK flags have no FunEvent; -101..-103 are free of every FunEvent id.
/// </summary>
public static class UIEvent
{
    public const int 数据_极北碑解锁 = (int)FunEvent.聚宝盆;
    public const int 数据_BOOK_悟性 = -101;
    public const int 数据_BOOK_力量 = -102;
    public const int 数据_BOOK_必杀斩击 = -103;
}
