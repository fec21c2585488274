/*
 * Concrete buffs, each overriding the entry, leave or per-frame hooks of IBuffData to act on an
 * Actor, always after calling the base hook. The immobilizing buffs lock the actor's frame and
 * break its current skill on entry, and on leave set the lock from the buffer's remaining lock
 * state. The visual buffs tint the actor or swap its material on entry and restore it on leave, so
 * each entry needs its matching leave. The timed buffs compare elapsed time with a last-tick time
 * passed by ref, act once per interval and then move that time forward.
 */
using UnityEngine;

public class BuffBingDong : IBuffData
{
    [Header("冰冻属性")]
    [Tooltip("叠加颜色")]
    public Color effColor = Color.blue;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        // The tint is undone in OnLeave through RestoreColor, so the two hooks must stay paired.
        a.m_Buffer.ChangeColor(effColor);

        //无法移动
        a.LockFrame(true);
        a.OnSkillBreak();
    }

    /// <summary>
    /// The frame lock is set to whatever ContainLockState returns rather than cleared outright, so
    /// the result depends on the lock states the buffer still holds after this buff.
    /// </summary>
    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        a.m_Buffer.RestoreColor();

        //移动
        a.LockFrame(a.m_Buffer.ContainLockState());
    }
}

public class BuffDingShen : IBuffData
{
    [Header("定身属性")]
    [Tooltip("待扩充参数")]
    public string ttt;

    /// <summary>
    /// This is the same lock and skill break as the freeze buff, without any tint.
    /// </summary>
    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        //无法移动
        a.LockFrame(true);
        a.OnSkillBreak();
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        //移动
        a.LockFrame(a.m_Buffer.ContainLockState());
    }
}

public class BuffFengYin : IBuffData
{
    [Header("封印属性")]
    [Tooltip("封印参数")]
    public float param = 0;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
    }
}

public class BuffHunLuan : IBuffData
{
    [Header("混乱属性")]
    [Tooltip("混乱参数")]
    public float param = 0;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
    }
}

public class BuffLingYao : IBuffData
{
    [Header("灵药属性")]
    [Tooltip("增加属性")]
    public AttrType aType;
    [Tooltip("增加百分比")]
    [Range(0, 100)]
    public float factor = 0;

    /// <summary>
    /// This sets, rather than adds to, the chosen stat's temporary bonus, which becomes factor
    /// percent of the base stat truncated toward zero. For example, str 150 at factor 20 gives 30,
    /// and factor 0 gives 0. Attribute types without a case leave the bonus untouched.
    /// </summary>
    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        switch (aType)
        {
            case AttrType.武术:
                a.m_TempAttr.str = (int)(a.str * factor / 100f);
                break;
            case AttrType.防御:
                a.m_TempAttr.def = (int)(a.def * factor / 100f);
                break;
            case AttrType.命中:
                a.m_TempAttr.dex = (int)(a.dex * factor / 100f);
                break;
            case AttrType.身法:
                a.m_TempAttr.alg = (int)(a.alg * factor / 100f);
                break;
            case AttrType.吉运:
                a.m_TempAttr.lucky = (int)(a.lucky * factor / 100f);
                break;
        }
    }

    /// <summary>
    /// This zeroes the same field that OnEntry set, so any other value written to that field is
    /// cleared as well.
    /// </summary>
    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);

        switch (aType)
        {
            case AttrType.武术:
                a.m_TempAttr.str = 0;
                break;
            case AttrType.防御:
                a.m_TempAttr.def = 0;
                break;
            case AttrType.命中:
                a.m_TempAttr.dex = 0;
                break;
            case AttrType.身法:
                a.m_TempAttr.alg = 0;
                break;
            case AttrType.吉运:
                a.m_TempAttr.lucky = 0;
                break;
        }
    }
}

public class BuffMiLian : IBuffData
{
    [Header("迷恋属性")]
    [Tooltip("叠加颜色")]
    public Color effColor = Color.magenta;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        //颜色
        a.m_Buffer.ChangeColor(effColor);
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        //颜色
        a.m_Buffer.RestoreColor();
    }
}

public class BuffShiHua : IBuffData
{
    [Header("石化属性")]
    [Tooltip("替代材质")]
    public Material mat = null;

    /// <summary>
    /// The stone material replaces the current one, then the actor is locked and its skill broken
    /// like the other immobilizing buffs.
    /// </summary>
    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        //石化叠加效果
        a.m_Buffer.ReplaceMat(mat);

        //无法移动
        a.LockFrame(true);
        a.OnSkillBreak();
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        //恢复效果
        a.m_Buffer.RestoreMat();

        //可以移动
        a.LockFrame(a.m_Buffer.ContainLockState());
    }
}

public class BuffShiWu : IBuffData
{
    [Header("食物属性")]
    [Tooltip("加血")]
    public AudioClip dotSound;
    public int hpValue = 0;
    public float dot = 0.6f;

    /// <summary>
    /// dur is treated as the buff's elapsed time and refdur as the time of the last tick. Once they
    /// are more than dot seconds apart, it plays the sound, restores hpValue and moves refdur up to
    /// dur. With dot 0.6, a frame at dur 0.61 after refdur 0 heals once, and refdur becomes 0.61.
    /// </summary>
    public override void OnPerFrame(Actor a, float dur, ref float refdur)
    {
        base.OnPerFrame(a, dur, ref refdur);
        if (dur - refdur > dot)
        {
            // Unlike the poison tick, the sound plays for every affected actor, not only the
            // controlled player.
            a.ads.PlayOneShot(dotSound);

            //食用效果
            a.ResumeHp(hpValue);
            //刷新
            refdur = dur;
        }
    }
}

public class BuffSuoXiao : IBuffData
{
    [Header("缩小属性")]
    [Tooltip("缩小时间")]
    public float param = 0;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        //缩小到本来的一半
        a.OnScale(0.5f);
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        a.OnResetScale();
    }
}

public class BuffXuanYun : IBuffData
{
    [Header("眩晕属性")]
    [Tooltip("待扩充参数")]
    public string ttt;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);
        //无法移动
        a.LockFrame(true);
        a.OnSkillBreak();
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        //移动
        a.LockFrame(a.m_Buffer.ContainLockState());
    }
}

public class BuffZhongDu : IBuffData
{
    [Header("中毒属性")]
    [Tooltip("叠加颜色")]
    public Color effColor = Color.green;
    /// <summary>
    /// When true, every tick applies only data[0], and the damage never runs out.
    /// </summary>
    public bool loop = false;
    /// <summary>
    /// These are the per-tick damage entries. When loop is false, entry i belongs to the interval
    /// from i*dot to (i+1)*dot of elapsed time.
    /// </summary>
    public VNode[] data = null;
    public float dot = 0.6f;

    [Tooltip("掉血")]
    public AudioClip dotSound;

    public override void OnEntry(Actor a)
    {
        base.OnEntry(a);

        //中毒叠加效果
        a.m_Buffer.ChangeColor(effColor);
    }

    public override void OnLeave(Actor a)
    {
        base.OnLeave(a);
        //恢复效果
        a.m_Buffer.RestoreColor();
    }

    public override void OnPerFrame(Actor a, float dur, ref float refdur)
    {
        base.OnPerFrame(a, dur, ref refdur);
        if (dur - refdur > dot)
        {
            int ss, ee;
            if (loop)
            {
                ss = 0;
                ee = 1;
            }
            else
            {
                // A tick covers every whole interval passed since the last tick. For example,
                // refdur 0.6, dur 1.25 and dot 0.6 give ss 1 and ee 2, applying data[1] only. A
                // long frame can apply several entries at once, and once dur/dot reaches
                // data.Length the loop is empty.
                ss = (int)(refdur / dot);
                ee = Mathf.Min((int)(dur / dot), data.Length);
            }

            //中毒效果
            for (int i = ss; i < ee; i++)
            {
                var value = 0f;
                if (data[i].type == VType.固定)
                {
                    value = data[i].value;
                }
                else if (data[i].type == VType.当前百分比)
                {
                    // This is a percent of current HP: value 10 at curHP 250 gives 25.
                    value = data[i].value * a.curHP / 100f;
                }
                else
                {
                    // Any other type is taken as a percent of max HP.
                    value = data[i].value * a.maxHP / 100f;
                }

                // Values below 1 are raised to 1 while curHP exceeds 1, so weak poison still
                // hurts. At curHP 1 or less, a fraction truncates to 0 damage.
                if (value < 1 && a.curHP > 1)
                {
                    value = 1;
                }

                //播放音效
                if (a == ResMgr.curCtrlPlayer)
                {
                    a.ads.PlayOneShot(dotSound);
                }

                //调用掉血接口
                a.OnTrapDamage(new TrapDamageParam(AState.Empty, Vector3.zero, (int)value, FFType.ByPoison));
            }

            //刷新
            refdur = dur;
        }
    }
}
