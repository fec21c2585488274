/// <summary>
/// String identifiers for player events, kept as const so each value is compiled into every
/// assembly that references it; changing a value needs those assemblies rebuilt.
/// </summary>
public class PlayerEvent
{
    
    public const string JiaoHu = "PLAYER_JIAOHU";       //角色交互事件
    public const string Switch = "PLAYER_SWITCH";       //角色切换
    public const string OnHit = "PLAYER_ONHIT";         //角色受攻击
    public const string OnDead = "PLAYER_ONDEAD";       //角色死亡
    public const string SetTarget = "PLAYER_SETTARGET"; //用此角色设置目标
    public const string UseItem = "PLAYER_USEITEM";     //选择道具
    public const string SkillOnBreak = "PLAYER_SKILL_ONBREAK";  //技能打断

    //炼药事件
    public const string FORMULA_YAO = "PLAYER_FORMULA"; //选择了药方
    /// <summary>
    /// The stored value is PLAYER_TAKEMAT, not a FORMULA_ string.
    /// </summary>
    public const string FORMULA_MAT = "PLAYER_TAKEMAT"; //选择材料
    public const string FORMULA_BLAST = "PLAYER_BLAST"; //爆炉

    public const string SkipStory = "PLAYER_SKIP";      //跳过剧情播放
}

/// <summary>
/// Dart event identifiers, prefixed Item_ instead of PLAYER_.
/// </summary>
public class ItemEvent
{
    public const string DartHitSomeOne = "Item_DartHitSomeOne";   //暗器击中某物
    public const string DartTimeOut = "Item_DartTimeOut";         //暗器保存时间超时
}
