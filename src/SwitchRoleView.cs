/*
 * Shows up to three party heads as a ring ordered by player ID, with slot 0 as the current role.
 * Each Refrash moves a rotation counter, repaints the heads and sends "OnSwitchRole" upward with
 * the player the counter points at. Clicking head 1 or 2 rotates by that many places, and
 * SelectByItem rotates to the first player named by an equipment's limit list. Init calls
 * Refrash(0), so the team's player list is read during Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SwitchRoleView : UIBehaviour, IPage
{

    Image[] _roleHeads = new Image[3];

    Transform _tr;

    /// <summary>
    /// Rotation offset into the ID-sorted player list; it is the index shown in slot 0.
    /// </summary>
    int _counter;

    void IPage.Hide()
    {
    }

    void IPage.Show()
    {
    }

    public void Init(Transform tr)
    {
        _tr = tr;
        _counter = 0;

        _roleHeads[0] = tr.Find("Role0/Mask/Image").GetComponent<Image>();
        _roleHeads[1] = tr.Find("Role1/Mask/Image").GetComponent<Image>();
        _roleHeads[2] = tr.Find("Role2/Mask/Image").GetComponent<Image>();

        tr.Find("Role1").GetComponent<Button>().onClick.AddListener(() =>
        {
            Refrash(1);
        });

        tr.Find("Role2").GetComponent<Button>().onClick.AddListener(() =>
        {
            Refrash(2);
        });

        Refrash(0);
    }

    void Refrash(int off)
    {
        List<Player> ps = Team.Get.QueryAllPlayer();
        // Sorting ascending by ID keeps the ring order the same on every call.
        ps.Sort((a, b) => { return (a.data.ID > b.data.ID) ? 1 : ((a.data.ID < b.data.ID) ? -1 : 0); });

        // The counter wraps at the smaller of slot count and team size. With 5 players and counter
        // 2, off 2 gives 4 % 3 = 1; with 2 players, counter 1 and off 1 give 2 % 2 = 0. With more
        // than three players, only the first three by ID can reach slot 0.
        _counter = (_counter + off) % Mathf.Min(_roleHeads.Length, ps.Count);
        
        // With fewer players than slots, indices repeat (2 players give 0, 1, 0), so a repeated
        // player's slot is hidden instead of drawn twice.
        HashSet<int> hist = new HashSet<int>();
        for (int i = 0; i < _roleHeads.Length; ++i)
        {
            int off_idx = (i + _counter) % ps.Count;
            if (!hist.Contains(off_idx))
            {
                _roleHeads[i].enabled = true;
                _roleHeads[i].sprite = ps[off_idx].data.headImage;
                hist.Add(off_idx);
            }
            else
            {
                _roleHeads[i].enabled = false;
            }
        }

        _tr.SendMessageUpwards("OnSwitchRole", ps[_counter % ps.Count]);
    }

    /// <summary>
    /// Items that are not equipment, or that have an empty limit list, change nothing. Players are
    /// scanned in ID order, and each limit entry is compared by its integer value with the player's
    /// ID; the first match is rotated to slot 0.
    /// </summary>
    public void SelectByItem(ItemData item)
    {
        ItemEquipData equip = item as ItemEquipData;
        if (equip && equip.LimitStatus.Length > 0)
        {
            List<Player> ps = Team.Get.QueryAllPlayer();
            ps.Sort((a, b) => { return (a.data.ID > b.data.ID) ? 1 : ((a.data.ID < b.data.ID) ? -1 : 0); });

            for (int i = 0; i < ps.Count; ++i)
            {
                foreach (ItemData.iStatus s in equip.LimitStatus)
                {
                    if ((int)s == ps[i].data.ID)
                    {
                        // The offset takes the counter from where it is to the match index, so the
                        // match is shown first however the line-up was rotated.
                        Refrash(i - _counter);
                        return;
                    }
                }
            }
        }
    }

    public static SwitchRoleView Get(Transform go)
    {
        SwitchRoleView d = go.GetComponent<SwitchRoleView>();
        if (!d)
        {
            d = go.gameObject.AddComponent<SwitchRoleView>();
            d.Init(go);
        }
        return d;
    }
}
