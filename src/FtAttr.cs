/*
 * Serializable set of integer character attributes that can be added or subtracted field by field,
 * each operator building a new instance and leaving both operands as they were.
 */
using System;

[Serializable]
public class FtAttr
{
    public int m_Level;
    public int m_HP;

    public int m_Str;
    public int m_Def;
    public int m_Dex;
    public int m_Alg;

    public int m_Exp; //技能点(经验)

    public static FtAttr operator +(FtAttr a, FtAttr b)
    {
        // m_Level is neither copied nor summed, so the result's level is 0; a null operand throws
        // NullReferenceException.
        return new FtAttr
        {
            m_HP = a.m_HP + b.m_HP,
            m_Str = a.m_Str + b.m_Str,
            m_Def = a.m_Def + b.m_Def,
            m_Dex = a.m_Dex + b.m_Dex,
            m_Alg = a.m_Alg + b.m_Alg,
            m_Exp = a.m_Exp + b.m_Exp
        };
    }
    /// <summary>
    /// No clamping: HP 30 minus 50 gives -20. m_Level again stays 0.
    /// </summary>
    public static FtAttr operator -(FtAttr a, FtAttr b)
    {
        return new FtAttr
        {
            m_HP = a.m_HP - b.m_HP,
            m_Str = a.m_Str - b.m_Str,
            m_Def = a.m_Def - b.m_Def,
            m_Dex = a.m_Dex - b.m_Dex,
            m_Alg = a.m_Alg - b.m_Alg,
            m_Exp = a.m_Exp - b.m_Exp
        };
    }
}
