using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using HutongGames.PlayMaker;

/// <summary>
/// Shared helpers: bind points and hierarchy, FSM variables, combat rules, drops, display text.
/// </summary>
public static class BaseFun
{
    #region 层级
    /// <summary>
    /// The bind point child of that name, searched at any depth; made at the origin of tr when
    /// missing and create is set.
    /// </summary>
    public static Transform GetBP(this Transform tr, string name, bool create = false)
    {
        Transform bp = FindChild(tr, name);
        if (!bp && create)
        {
            bp = new GameObject(name).transform;
            bp.SetParent(tr, false);
            bp.localPosition = Vector3.zero;
            bp.localRotation = Quaternion.identity;
        }
        return bp;
    }

    /// <summary>
    /// The bind point named after bp; the actor's own transform for BindPoint.None or when the
    /// model has no such point.
    /// </summary>
    public static Transform GetBP(this Transform tr, BindPoint bp)
    {
        if (!tr || bp == BindPoint.None)
            return tr;
        Transform t = FindChild(tr, bp.ToString());
        return t ? t : tr;
    }

    /// <summary>
    /// A child by path under root, or else the first descendant with that name.
    /// </summary>
    public static Transform FindChild(Transform root, string path)
    {
        Transform t = root.Find(path);
        if (t)
            return t;
        for (int i = 0; i < root.childCount; i++)
        {
            t = FindChild(root.GetChild(i), path);
            if (t)
                return t;
        }
        return null;
    }

    /// <summary>
    /// "Root/Child/Leaf", for GameObject.Find after a scene load.
    /// </summary>
    public static string GetFullPath(GameObject go)
    {
        if (!go)
            return string.Empty;
        string path = go.name;
        for (Transform t = go.transform.parent; t; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }

    public static void DestroyAllChild(Transform tr, bool immediate = false)
    {
        if (!tr)
            return;
        for (int i = tr.childCount - 1; i >= 0; i--)
        {
            if (immediate)
                UnityEngine.Object.DestroyImmediate(tr.GetChild(i).gameObject);
            else
                UnityEngine.Object.Destroy(tr.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Content height for count cells in rows of constraintCount (at least one column): padding,
    /// the rows, and the spacing between them.
    /// </summary>
    public static void SetHgtByGridGroup(this RectTransform rt, GridLayoutGroup grid, int count)
    {
        if (!rt || !grid)
            return;
        int cols = Mathf.Max(1, grid.constraintCount);
        int rows = (count + cols - 1) / cols;
        float h = grid.padding.top + grid.padding.bottom + rows * grid.cellSize.y + Mathf.Max(rows - 1, 0) * grid.spacing.y;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
    }
    #endregion

    #region FSM变量
    public static void SetLocalFloat(this PlayMakerFSM fsm, string name, float value)
    {
        if (!fsm) return;
        fsm.FsmVariables.GetFsmFloat(name).Value = value;
    }

    public static void SetLocalGameObject(this PlayMakerFSM fsm, string name, GameObject go)
    {
        if (!fsm) return;
        fsm.FsmVariables.GetFsmGameObject(name).Value = go;
    }

    public static void SetLocalObject(this PlayMakerFSM fsm, string name, UnityEngine.Object o)
    {
        if (!fsm) return;
        fsm.FsmVariables.GetFsmObject(name).Value = o;
    }

    public static void SetGlobalGameObject(string name, GameObject go)
    {
        FsmVariables.GlobalVariables.GetFsmGameObject(name).Value = go;
    }

    public static GameObject GetGlobalGameObject(string name)
    {
        return FsmVariables.GlobalVariables.GetFsmGameObject(name).Value;
    }

    public static PlayMakerFSM GetFsm(GameObject go, string fsmName)
    {
        foreach (PlayMakerFSM fsm in go.GetComponents<PlayMakerFSM>())
        {
            if (fsm.FsmName == fsmName)
                return fsm;
        }
        return null;
    }
    #endregion

    #region 战斗
    /// <summary>
    /// att²/(att+def): equal attack and defence give half the attack, e.g. 40 against 40 gives 20.
    /// </summary>
    public static float GetBaseDamage(int att, int def)
    {
        if (att <= 0)
            return 0;
        return (float)att * att / (att + Mathf.Max(def, 0));
    }

    /// <summary>
    /// Dodge roll: the chance is alg/(dex+alg), so equal 命中 and 身法 dodge half the time.
    /// </summary>
    public static bool IsMiss(int dex, int alg)
    {
        if (alg <= 0)
            return false;
        return UnityEngine.Random.Range(0, Mathf.Max(dex, 0) + alg) < alg;
    }

    /// <summary>
    /// Second chance by luck: succeeds with (attacker luck - target luck) percent.
    /// </summary>
    public static bool CheckByLuck(Actor attacker, Actor target)
    {
        return UnityEngine.Random.Range(0, 100) < attacker.lucky - target.lucky;
    }

    /// <summary>
    /// Luck multiplier 1 + luck/100, so luck 50 gives 1.5 and turns 10 into 15.
    /// </summary>
    public static float GetLuckyRate(Player p)
    {
        return p ? 1f + Mathf.Max(p.lucky, 0) / 100f : 1f;
    }

    /// <summary>
    /// The target faces away from the attacker: the attacker stands within 60° of its back.
    /// </summary>
    public static bool IsBackFace(Actor target, Actor attacker)
    {
        Vector3 diff = attacker.myTr.position - target.myTr.position;
        diff.y = 0;
        if (diff.sqrMagnitude == 0)
            return false;
        Vector3 fwd = target.myTr.forward;
        fwd.y = 0;
        return Vector3.Dot(fwd.normalized, diff.normalized) < -0.5f;
    }

    /// <summary>
    /// 灵力 adds its value in percent of the damage; no player, no bonus.
    /// </summary>
    public static float GetSpiritualityAddtion(Player p, float dmg)
    {
        return p ? dmg * p.m_CurAttr.curSpirituality / 100f : 0f;
    }

    /// <summary>
    /// Damage to the player by difficulty: Easy ×0.5, Normal ×1, Hard ×1.5, Inferno ×2.
    /// </summary>
    public static int DamageFixedByDCLevel(int dmg)
    {
        switch (ResMgr.difficulty)
        {
            case DC.Easy: return dmg / 2;
            case DC.Hard: return dmg * 3 / 2;
            case DC.Inferno: return dmg * 2;
            default: return dmg;
        }
    }

    /// <summary>
    /// Experience rate by level gap: full when the source is not below the hero (or has no level,
    /// -1), 10% less for each level the hero is above it, at least 10%.
    /// </summary>
    public static float GetRateByLevel(int srcLevel, int heroLevel)
    {
        if (srcLevel < 0 || heroLevel <= srcLevel)
            return 1f;
        return Mathf.Max(0.1f, 1f - 0.1f * (heroLevel - srcLevel));
    }

    /// <summary>
    /// Launch speed that a constant deceleration stops after dist: sqrt(2·decel·dist).
    /// </summary>
    public static float GetInitialVelocityByDistance(float dist, float decel)
    {
        return Mathf.Sqrt(2f * decel * Mathf.Max(dist, 0));
    }

    /// <summary>
    /// The live object with that tag within radius of self that has the lowest HP ratio, or null.
    /// </summary>
    public static GameObject GetWeakest(Actor self, string tag, float radius)
    {
        GameObject best = null;
        float bestRate = float.MaxValue;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
        {
            Actor a = go.GetComponent<Actor>();
            if (!a || a.IsDead() || Vector3.Distance(go.transform.position, self.myTr.position) > radius)
                continue;
            float rate = (float)a.curHP / Mathf.Max(a.maxHP, 1);
            if (rate < bestRate)
            {
                bestRate = rate;
                best = go;
            }
        }
        return best;
    }
    #endregion

    #region 掉落
    /// <summary>
    /// Drops num of item at pos as one MapItem pick-up made from the item's mapItem prefab.
    /// </summary>
    public static void Explode(Vector3 pos, ItemData item, int num)
    {
        if (!item || !item.mapItem || num <= 0)
            return;
        GameObject go = GameObject.Instantiate(item.mapItem);
        MapItem mi = go.GetComponent<MapItem>();
        if (!mi)
            mi = go.AddComponent<MapItem>();
        mi.Init(pos, item.ID, num);
    }

    /// <summary>
    /// Adds num SP to the team at once; num SP orbs fly from pos, as seen on screen, to the SP bar
    /// of the role HUD.
    /// </summary>
    public static void FlyJiQi(Vector3 pos, Vector3 dir, int num)
    {
        if (num <= 0)
            return;
        Singleton<Team>.Get.sp += num;
        Vector3 from = ResMgr.UICam.ScreenToWorldPoint(ResMgr.curCam.WorldToScreenPoint(pos));
        Vector3 to = ResMgr.UI_Role.GetSPPos();
        for (int i = 0; i < num; i++)
        {
            ResMgr.CreateObject<UIFlyEffect>(ResMgr.UIRoot, ResMgr.solidData.uie_FlySP).Init(dir, from, to, null);
        }
    }
    #endregion

    #region 文本
    public static string GetCenterTip(this ItemData item, int num)
    {
        return string.Format("『<color=red>{0}</color>』x{1}", item.Name, num);
    }

    public static string GetCenterTip(this SkillNode sk)
    {
        return sk.GetColorName();
    }

    public static string FormatRoleInfo(string name, int level)
    {
        if (string.IsNullOrEmpty(name))
            return string.Empty;
        return string.Format("{0}　Lv.{1}", name, level);
    }

    public static string DifficultyRichString(DC dc)
    {
        switch (dc)
        {
            case DC.Easy: return "<color=lime>简单</color>";
            case DC.Normal: return "<color=cyan>普通</color>";
            case DC.Hard: return "<color=orange>困难</color>";
            default: return "<color=red>地狱</color>";
        }
    }

    /// <summary>
    /// The unix-seconds timestamp of IOHelper.ToTimestamp as local "yyyy-MM-dd HH:mm".
    /// </summary>
    public static string RecordTime(string timestamp)
    {
        long s;
        if (!long.TryParse(timestamp, out s))
            return timestamp;
        return DateTimeOffset.FromUnixTimeSeconds(s).ToLocalTime().ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary>
    /// "cur/max", green above half, yellow above a quarter, red below.
    /// </summary>
    public static string GetColorHp(Player p)
    {
        float rate = (float)p.curHP / Mathf.Max(p.maxHP, 1);
        string color = rate > 0.5f ? "lime" : rate > 0.25f ? "yellow" : "red";
        return string.Format("<color={0}>{1}</color>/{2}", color, p.curHP, p.maxHP);
    }

    /// <summary>
    /// Green "+n" for a gain, red "-n" for a loss, empty for none.
    /// </summary>
    public static string GetColorVariety(int delta)
    {
        if (delta > 0)
            return string.Format("<color=lime>+{0}</color>", delta);
        if (delta < 0)
            return string.Format("<color=red>{0}</color>", delta);
        return string.Empty;
    }

    static readonly string[] wxColors = new string[] { "yellow", "lime", "cyan", "red", "orange", "magenta", "grey" };

    public static string GetColorWX(ActorData.WXAttr wx)
    {
        return string.Format("<color={0}>{1}</color>", wxColors[(int)wx], wx);
    }

    public static string GetOrignalString(int value, int delta)
    {
        return value.ToString();
    }

    /// <summary>
    /// The text without rich-text tags (color, size, b, i).
    /// </summary>
    public static string ClsRichColor(string s)
    {
        return s == null ? string.Empty : Regex.Replace(s, @"</?(color|size|b|i)(=[^>]*)?>", string.Empty);
    }
    #endregion

    #region 系统
    /// <summary>
    /// A blank 24-bit image of the rect's size, encoded as the save thumbnail.
    /// </summary>
    public static byte[] CaptureCamera(Camera[] cams, Rect rect)
    {
        return new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false).EncodeToPNG();
    }

    public static void ExitGame()
    {
        Application.Quit();
    }
    #endregion
}
