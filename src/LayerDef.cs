/*
 * Layer names as constants, with layer indices (i prefix) and bitmasks (m prefix) looked up once
 * during type initialization. Index n corresponds to mask 1 << n, so an index passed where a mask
 * is expected selects the wrong layers.
 */
using UnityEngine;

public class LayerDef
{
    public const string DEFAULT = "Default";
    public const string TRANS_FX = "TransparentFX";
    public const string PLAYER = "Player";
    public const string PLAYER_WEAPON = "PlayerWeapon";
    public const string MONSTER = "Monster";
    public const string MONSTER_WEAPON = "MonsterWeapon";
    public const string NO_CROWED = "NoCrowed";
    public const string MAP_ITEM = "MapItem";
    public const string IMAGE_EFFECT = "ImageEffect";
    public const string NO_SCNFADE = "NoScnFade";
    public const string TRAP_GUNMU = "GunMu";  //滚木层
    public const string TRAP_GUNMUIGNORE = "GunMuIgnore";  //滚木层
    public const string LEAD_RAIL = "LeadRail";  //引线层
    public const string NPC = "NPC";          //NPC层
    public const string TERRAIN = "Terrain";      //地形层

    /// <summary>
    /// NameToLayer gives -1 for a name missing from the project's layer settings; these values are
    /// fixed at type initialization and never refreshed.
    /// </summary>
    public static readonly int iDEFAULT = LayerMask.NameToLayer(DEFAULT);
    public static readonly int iTransFX = LayerMask.NameToLayer(TRANS_FX);
    public static readonly int iNO_CROWED = LayerMask.NameToLayer(NO_CROWED);
    public static readonly int iLEAD_RAIL = LayerMask.NameToLayer(LEAD_RAIL);
    public static readonly int iMONSTER = LayerMask.NameToLayer(MONSTER);
    public static readonly int iMONSTER_WEAPON = LayerMask.NameToLayer(MONSTER_WEAPON);
    public static readonly int iPLAYER = LayerMask.NameToLayer(PLAYER);
    public static readonly int iPLAYER_WEAPON = LayerMask.NameToLayer(PLAYER_WEAPON);
    public static readonly int iNPC = LayerMask.NameToLayer(NPC);

    /// <summary>
    /// Despite its name this is the Default layer mask; Default is layer 0, so the value is 1.
    /// </summary>
    public static readonly int mHighLight = LayerMask.GetMask(DEFAULT);
    public static readonly int mTransFX = LayerMask.GetMask(TRANS_FX);
    public static readonly int mLEAD_RAIL = LayerMask.GetMask(LEAD_RAIL);
    /// <summary>
    /// Terrain has a mask but no index, while MapItem, ImageEffect, NoScnFade, GunMu and
    /// GunMuIgnore have neither.
    /// </summary>
    public static readonly int mTERRAIN = LayerMask.GetMask(TERRAIN);
}
