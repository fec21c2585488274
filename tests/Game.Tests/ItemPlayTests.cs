/*
 * Plays short stretches of the game and checks the outcome through the bag, the hero's attributes
 * and buff state, and the objects left in the scene. Each test calls Kit.Play first, then moves
 * time on with Program.Run or Program.Wait and presses keys with Program.Key or holds them with
 * Input.SetKey, asserting between steps. The length of each wait decides which ticks, timeouts and
 * pick-ups have happened by the next assert. The bag property reads Team.Get.bag afresh on each
 * use.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;

// Items in play (pick-ups, shortcut drugs, boxes, the push box), experience and levels, cultivation, and buffs.
public class ItemPlayTests
{
    /// <summary>
    /// Buff IDs passed to m_Buffer.LoadState. Freeze, Bind, Stone and Stun are the ones the buff
    /// test expects to lock the body (AState.LockFrame, animator speed 0).
    /// </summary>
    const int Freeze = 1, Bind = 2, Seal = 3, Stone = 4, Stun = 5, Chaos = 6, Poison = 7, Charm = 8, Shrink = 10, StrongPoison = 12;

    static Bag bag { get { return Team.Get.bag; } }

    [Fact]
    public void SpaceOpensATreasureBoxOnceAndItsDropGoesIntoTheBagWithinReach()
    {
        // Seeds Unity's Random so any random roll in the run repeats from one run to the next.
        Random.InitState(1);
        Player hero = Kit.Play(1);
        // Placed 1.5 units along the hero's facing so that Space reaches it; moving 5 units to the
        // right, further down, takes it out of reach.
        GameObject box = Place("Props/Box", hero.myTr.position + hero.myTr.forward * 1.5f);
        Program.Run(1);
        Program.Key("Space");
        Assert.Contains(11001, ResMgr.gevent);
        Assert.Equal(60, hero.m_CurAttr.curExp);
        MapItem drop = Object.FindObjectsOfType<MapItem>().Single();
        Program.Wait(4);
        Assert.Equal(0, bag.ItemCount(RedDrug));
        // At 1 unit away the drop stays, since Assert.True(drop) uses Unity's object truth, which
        // is false once the object is destroyed. At 0.5 units it is taken, so the pick-up reach
        // lies between 0.5 and 1 unit.
        hero.myTr.position = drop.transform.position + Vector3.right;
        Program.Run(2);
        Assert.True(drop);
        hero.myTr.position = drop.transform.position + Vector3.right * 0.5f;
        Program.Run(2);
        Assert.False(drop);
        Assert.Equal(2, bag.ItemCount(RedDrug));

        // Placed again (a scene reloaded), the box knows it was opened: Space gives nothing more.
        Object.Destroy(box);
        box = Place("Props/Box", hero.myTr.position + hero.myTr.forward * 1.5f);
        Program.Run(2);
        // The box's state machine must reach "Opened" on its own within 2 seconds, before any key
        // is pressed.
        Assert.Equal("Opened", box.GetComponent<PlayMakerFSM>().ActiveStateName);
        Program.Key("Space");
        Program.Wait(1);
        Assert.Empty(Object.FindObjectsOfType<MapItem>());
        Assert.Equal(60, hero.m_CurAttr.curExp);
        // Out of its reach, the box is no longer at hand.
        hero.myTr.position += Vector3.right * 5;
        Program.Run(1);
        // An empty ResMgr.jiaohu is the check that the box has dropped out of reach.
        Assert.Empty(ResMgr.jiaohu);
    }

    [Fact]
    public void AWolfStruckDownWithKDropsItsMoneyAndGivesItsExperience()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(hero.myTr.position + new Vector3(0, 0, 2));
        // Up to 40 presses of K, 0.6 s apart (24 s of play), stopping as soon as the wolf dies;
        // the assert after the loop fails if the wolf outlives them.
        for (int i = 0; i < 40 && !wolf.IsDead(); i++)
        {
            Program.Key("K");
            Program.Wait(0.6f);
        }
        Assert.True(wolf.IsDead());
        Assert.Equal(15, hero.m_CurAttr.curExp);
        // The wolf's list drops exactly 5 coins, plus 3 a level for money.
        MapItem drop = Object.FindObjectsOfType<MapItem>().Single();
        Assert.Equal(Money, drop.id);
        Assert.Equal(5 + 3, drop.num);
        Program.Wait(4);
        // Standing on the drop after it has lain 4 seconds collects it, and the bag's money then
        // equals the drop's 8.
        hero.myTr.position = drop.transform.position;
        Program.Run(2);
        Assert.Equal(5 + 3, bag.money);
    }

    [Fact]
    public void OAndIUseTheShortcutDrugAndAntidote()
    {
        Player hero = Kit.Play(1);
        bag.Add(ResMgr.QueryItem(RedDrug), 2);
        bag.Add(ResMgr.QueryItem(Antidote), 1);
        // Poison for 10 s. After 3.1 s three ticks have hit, each 2% of max HP with integer
        // division: a maxHP of 500 gives 3 * 10 = 30 lost.
        hero.m_Buffer.LoadState(Poison, 10);
        Program.Wait(3.1f);
        int hp = hero.curHP;
        Assert.Equal(hero.maxHP - 3 * (hero.maxHP * 2 / 100), hp);
        Program.Key("I");
        Assert.False(hero.m_Buffer.ContainSState(SpeState.中毒));
        Assert.Equal(0, bag.ItemCount(Antidote));
        Program.Wait(1.5f);
        Assert.Equal(hp, hero.curHP);
        // O drinks a red drug for +50 HP, capped at maxHP, leaving one of the two added.
        Program.Key("O");
        Assert.Equal(Mathf.Min(hp + 50, hero.maxHP), hero.curHP);
        Assert.Equal(1, bag.ItemCount(RedDrug));
    }

    [Fact]
    public void WalkingIntoThePushBoxPushesItAlong()
    {
        Player hero = Kit.Play(1);
        Vector3 start = hero.myTr.position;
        // Holding W for 3 s gives the walking direction, measured flat (y zeroed), so the box can
        // be placed 2 units ahead on that line.
        Input.SetKey(KeyCode.W, true);
        Program.Run(3);
        Vector3 dir = hero.myTr.position - start;
        dir.y = 0;
        dir.Normalize();
        GameObject box = Place("Props/PushBox", hero.myTr.position + dir * 2f);
        Vector3 boxStart = box.transform.position;
        Program.Wait(1.5f);
        Input.SetKey(KeyCode.W, false);
        Vector3 moved = box.transform.position - boxStart;
        // The box must move more than 1 unit along the walking line during the 1.5 s the hero
        // keeps walking into it, and the animator's Blend is expected to be 3 right after W is
        // released.
        Assert.True(Vector3.Dot(moved, dir) > 1f);
        Assert.Equal(3f, hero.ani.GetFloat("Blend"));
    }

    [Fact]
    public void EachBuffKindTakesHoldWhileItLastsAndThenEnds()
    {
        Player hero = Kit.Play(1);
        // Each lock lasts 1 s. At 0.5 s, holding W has not moved the hero; by 1.2 s the hero is
        // Idle at speed 1 with no runtime buff data left.
        foreach (int lockId in new[] { Freeze, Bind, Stone, Stun })
        {
            hero.m_Buffer.LoadState(lockId, 1);
            Assert.Equal(AState.LockFrame, hero.astate);
            Assert.Equal(0, hero.ani.speed);
            Vector3 at = hero.myTr.position;
            Input.SetKey(KeyCode.W, true);
            Program.Wait(0.5f);
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(at, hero.myTr.position);
            Program.Wait(0.7f);
            Assert.Equal(AState.Idle, hero.astate);
            Assert.Equal(1, hero.ani.speed);
            Assert.Empty(hero.m_Buffer.GetRTData());
        }
        // Kept so that the end of Shrink's halving can be checked as restoring this scale.
        Vector3 size = hero.myTr.localScale;
        // A kind of wolf that its data makes immune to freezing, placed by a level.
        Monster wolf = Place("Monsters/Wolf", new Vector3(0, 0, 40)).GetComponent<Monster>();
        // Instantiate copies the data so that setting m_ImmuneState changes this wolf only, not
        // the data loaded from Resources.
        wolf.m_Data = Object.Instantiate(wolf.m_Data);
        wolf.m_Data.m_ImmuneState = new[] { SpeState.冰冻 };
        // Each lasts 1 s, so the 1.2 s wait passes its end.
        foreach (int id in new[] { Chaos, Charm, Shrink })
        {
            IBuffData b = ResMgr.QueryBuffer(id);
            hero.m_Buffer.LoadState(id, 1);
            Assert.True(hero.m_Buffer.ContainSState(b.m_State));
            // Shrink is also put on the wolf so that its scale can be checked for restoration
            // below; while it holds, the hero's x scale reads 0.5.
            if (id == Shrink) { wolf.m_Buffer.LoadState(id, 1); Assert.Equal(0.5f, hero.myTr.localScale.x); }
            Program.Wait(1.2f);
            Assert.False(hero.m_Buffer.ContainSState(b.m_State));
            Assert.Empty(hero.m_Buffer.GetRTData());
        }
        Assert.Equal(size, hero.myTr.localScale);
        // The wolf, like the hero, comes back at the size it ships at.
        Assert.Equal(Resources.Load<GameObject>("Monsters/Wolf").transform.localScale, wolf.myTr.localScale);

        // Freezing is in the wolf's immunity list, so it does not lock; Stun is not in the list
        // and does.
        wolf.m_Buffer.LoadState(Freeze, 2);
        Assert.NotEqual(AState.LockFrame, wolf.astate);
        wolf.m_Buffer.LoadState(Stun, 2);
        Assert.Equal(AState.LockFrame, wolf.astate);
    }

    [Fact]
    public void TheSameBuffRefreshesAndAnotherOfTheSameStateTakesOver()
    {
        Player hero = Kit.Play(1);
        // Reloading Poison at 1.5 s renews its 2 s, so at 3 s it is still present although the
        // first load alone would have ended at 2 s.
        hero.m_Buffer.LoadState(Poison, 2);
        Program.Wait(1.5f);
        hero.m_Buffer.LoadState(Poison, 2);
        Program.Wait(1.5f);
        Assert.True(hero.m_Buffer.ContainSState(SpeState.中毒));

        // Strong poison: 20 then 10 at one-second ticks, then nothing until it ends.
        hero.m_Buffer.LoadState(StrongPoison, 3);
        // Strong poison replaces the running Poison of the same state, leaving a single entry.
        Assert.Equal(StrongPoison, hero.m_Buffer.GetRTData().Single().ID);
        int hp = hero.curHP;
        Program.Wait(2.5f);
        // 2.5 s covers the ticks at 1 s (20) and 2 s (10), 30 in all. By 3.5 s the 3 s buff has
        // ended with no third hit.
        Assert.Equal(hp - 30, hero.curHP);
        Program.Wait(1);
        Assert.Equal(hp - 30, hero.curHP);
        Assert.False(hero.m_Buffer.ContainSState(SpeState.中毒));
        Assert.Empty(hero.m_Buffer.GetRTData());
    }

    [Fact]
    public void ExperienceRaisesOneLevelAtATimeKeepsBonusesAndAdvancesCultivation()
    {
        // Two heroes; the second one checks that team experience levels it too.
        Player hero = Kit.Play(1, 2);
        Player other = Team.Get.QueryPlayer(2);
        bag.Add(ResMgr.QueryItem(Sword), 1);
        hero.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(Sword));
        // A save with the sword manual in training (fight experience counts one sixth).
        hero.m_Cultivation.SetData(new System.Collections.Generic.List<DevelopAttr> { new DevelopAttr { ID = Book } });

        // 60 fight experience gives the manual 60 / 6 = 10. The manual's skill is then expected
        // among the hero's skills, while the level stays 1.
        Team.Get.AddExp(60, -1, ExpType.战斗经验);
        Assert.Equal(10, hero.m_Cultivation.curCult.exp);
        Assert.True(hero.m_Skill.Exist(((ItemSpeData)ResMgr.QueryItem(Book)).skill.m_ID));
        Assert.Equal(1, hero.level);

        // 390 more makes 450 in all. The hero rises only to level 2 and keeps 350, so level 1 used
        // up 100 (450 - 350).
        Team.Get.AddExp(390, -1, ExpType.战斗经验);
        FtAttr row = CsvMgr.QueryFtAttr(1, 2);
        Assert.Equal(2, hero.level);
        Assert.Equal(350, hero.m_CurAttr.curExp);
        Assert.Equal(row.m_Exp, hero.m_CurAttr.upExp);
        Assert.Equal(row.m_HP, hero.maxHP);
        Assert.Equal(row.m_HP, hero.curHP);
        // The sword put on earlier adds 12 Str on top of the level-2 row, and HP is refilled to
        // the new maximum.
        Assert.Equal(row.m_Str + 12, hero.m_CurAttr.curStr);
        Assert.Equal(2, other.level);
        // The second hero levels on the same team experience and learns its first level-up skill.
        Assert.True(other.m_Skill.Exist(other.m_Data.levelupSkill[0].skill.m_ID));
    }
}
