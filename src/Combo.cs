/*
 * Counts the controlled player's hits in a row. Attack adds one hit, raises Team's m_MaxCombo
 * record, shows the counter from the second hit on, and at exactly 10, 20, 40 and 80 hits adds a
 * random bonus to the player's m_ComboAttr. Reset sets the count back to zero. Because the
 * thresholds are exact matches, each bonus is given at most once per chain, and none after 80.
 */
using UnityEngine;

public class Combo {
    int _num;

    public Combo() { }

    public void Reset()
    {
        _num = 0;
    }
    public void Attack()
    {
        _num++;
        // The record is updated on every hit, so it holds even if the chain later resets.
        if (_num > Team.Get.m_MaxCombo)
            Team.Get.m_MaxCombo = _num;
        if (_num > 1)
            ResMgr.UI_Combo.Combo(_num);

        switch(_num)
        {
            case 10: ModifyComboAttr(0.1f); break;
            case 20: ModifyComboAttr(0.2f); break;
            case 40: ModifyComboAttr(0.5f); break;
            case 80: ModifyComboAttr(1.0f); break;
            default:break;
        }
    }

    private void ModifyComboAttr(float factor)
    {
        if (null == ResMgr.curCtrlPlayer) return;

        // wx picks the attribute: 0 武术, 1 生命上限, 2 命中, 3 闪避, 4 防御. Any other value gives nothing.
        switch (ResMgr.curCtrlPlayer.wx)
        {
            case 0: 
                {
                    // At 40 hits (factor 0.5) the base 2 gives a roll in 1..2, so v falls in
                    // 0.5..1.
                    float v = factor * GetHalfRandValue(2);
                    ResMgr.curCtrlPlayer.m_ComboAttr.AddStr(v);
                    ResMgr.UI_AttrRollTip.ShowText("武术", v);
                    break;
                }
            case 1:
                {
                    float v = factor * GetHalfRandValue(5);
                    ResMgr.curCtrlPlayer.m_ComboAttr.AddHp(v);
                    ResMgr.UI_AttrRollTip.ShowText("生命上限", v);
                    break;
                }
            case 2:
                {
                    float v = factor * GetHalfRandValue(0.3f);
                    ResMgr.curCtrlPlayer.m_ComboAttr.AddDex(v);
                    ResMgr.UI_AttrRollTip.ShowText("命中", v);
                    break;
            }
            case 3:
                {
                    float v = factor * GetHalfRandValue(0.25f);
                    ResMgr.curCtrlPlayer.m_ComboAttr.AddAlg(v);
                    ResMgr.UI_AttrRollTip.ShowText("闪避", v);
                    break;
                }
            case 4:
                {
                    float v = factor * GetHalfRandValue(1.4f);
                    ResMgr.curCtrlPlayer.m_ComboAttr.AddDef(v);
                    ResMgr.UI_AttrRollTip.ShowText("防御", v);
                    break;
                }
        }
    }
    /// <summary>
    /// 获取随机属性( 参数等于参数的一半 + 随机(0, 参数 * 1/2))
    /// </summary>
    float GetHalfRandValue(float v) { return Random.Range(0f, v / 2) + v / 2;}
}
