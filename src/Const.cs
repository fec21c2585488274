using UnityEngine;

public static class Const
{
    /// <summary>
    /// White with zero alpha, the start colour of a fade-in.
    /// </summary>
    public static readonly Color WhiteHya = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// 五行相克, indexed [attacker wx, target wx] in ActorData.WXAttr order {金,木,水,火,土,混元,无}:
    /// 金克木, 木克土, 土克水, 水克火, 火克金 multiply the attacker's damage by 1.5, the reverse pairs by
    /// 0.75, and everything else (same element, 混元, 无) by 1.
    /// </summary>
    public static readonly float[,] YYWX_FACTOR = new float[,]
    {
        //       金     木     水     火     土   混元   无
        /*金*/ { 1f,    1.5f,  1f,    0.75f, 1f,   1f,   1f },
        /*木*/ { 0.75f, 1f,    1f,    1f,    1.5f, 1f,   1f },
        /*水*/ { 1f,    1f,    1f,    1.5f,  0.75f,1f,   1f },
        /*火*/ { 1.5f,  1f,    0.75f, 1f,    1f,   1f,   1f },
        /*土*/ { 1f,    0.75f, 1.5f,  1f,    1f,   1f,   1f },
        /*混元*/{ 1f,    1f,    1f,    1f,    1f,   1f,   1f },
        /*无*/ { 1f,    1f,    1f,    1f,    1f,   1f,   1f },
    };
}
