/// <summary>
/// Ids in ResMgr.gevent that unlock the player's controls; each is the FunEvent the skill or item
/// system adds.
/// </summary>
public static class GlobalEvent
{
    public const int 玩家_开启腾挪 = (int)FunEvent.翻滚;
    public const int 玩家_开启技能1 = (int)FunEvent.技能1;
    public const int 玩家_开启技能2 = (int)FunEvent.技能2;
    public const int 玩家_开启使用药品 = (int)FunEvent.吃药;
    public const int 玩家_开启使用结药 = (int)FunEvent.吃解药;
    public const int 玩家_开启显示法宝 = (int)FunEvent.法宝技;
}
