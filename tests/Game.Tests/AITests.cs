using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using static Kit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Monsters, NPCs and teammates run their AI FSMs from their prefabs (issue 8.7); the movement, combat and
// object actions run in FSMs as a level, a monster or an item holds them (issue 9).
public class AITests
{
    // Runs frames until the condition holds (at most the given seconds); false if it never did.
    static bool Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30; i++)
        {
            if (done()) return true;
            Program.Run(1);
        }
        return done();
    }

    [Fact]
    public void MoveToCarriesAnActorAlongACameraPathPlayingRunThenIdle()
    {
        Kit.Boot();
        GameObject path = Kit.Place("Paths/CamPath", new Vector3(0, 0, 5));
        GameObject actor = new GameObject("Actor");
        Animator ani = actor.AddComponent<Animator>();
        ani.states.Add(new Animator.State { name = "idle", loop = true });
        ani.states.Add(new Animator.State { name = "run", loop = true });
        PlayMakerFSM level = Fsm("Level", 
            S("Walk", "ARRIVED>Done", new RPG_MoveTo { gameObject = On(actor), alongPathObject = Go(path), viewMode = CameraPathBezier.viewmodes.followpath, duration = 2, isXZReset = true, finishEvent = "ARRIVED" }),
            S("Done", ""));
        Program.Wait(1);
        Assert.Equal("Walk", level.ActiveStateName);
        Assert.True(ani.GetCurrentAnimatorStateInfo(0).IsName("run"));
        Assert.InRange(actor.transform.position.x, 3f, 5f);
        Assert.True(actor.transform.position.z > 5.5f);
        Program.Wait(1.1f);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.True(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        Assert.True(Vector3.Distance(new Vector3(8, 0, 5), actor.transform.position) < 0.01f);
        // Following the path it arrives heading along it, upright.
        Assert.True(actor.transform.forward.z < -0.3f && Mathf.Abs(actor.transform.forward.y) < 0.01f);
    }

    [Fact]
    public void MoveToLeftBeforeTheEndSendsNoLateFinishEvent()
    {
        Kit.Boot();
        GameObject path = Kit.Place("Paths/CamPath", Vector3.zero);
        PlayMakerFSM level = Fsm("Level",
            S("Walk", "STOP>Talk", new RPG_MoveTo { gameObject = On(new GameObject("Actor")), alongPathObject = Go(path), duration = 1, finishEvent = "ARRIVED" }),
            S("Talk", "ARRIVED>Wrong"), S("Wrong", ""));
        Program.Run(1);
        level.SendEvent("STOP");
        Program.Wait(1.5f);
        Assert.Equal("Talk", level.ActiveStateName);
    }

    [Fact]
    public void DoActionBlendsOutToItsNextActionAndLoopsAfterItsBlendIn()
    {
        Kit.Boot();
        GameObject actor = new GameObject("Actor");
        Animator ani = actor.AddComponent<Animator>();
        ani.states.Add(new Animator.State { name = "idle", loop = true });
        ani.states.Add(new Animator.State { name = "swing", length = 2 });
        PlayMakerFSM level = Fsm("Level",
            S("Swing", "DONE>Done", new RPG_DoAction { gameObject = On(actor), action = "swing", fadeOut = 0.5f, finishEvent = "DONE" }),
            S("Done", "LOOP>Loop"),
            S("Loop", "", new RPG_DoAction { gameObject = On(actor), action = "swing", fadeIn = 0.2f, isLoop = true }));
        // The half-second blend ends with the clip and with the wait before its event.
        Assert.True(Until(() => level.ActiveStateName == "Done", 3));
        Assert.True(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        level.SendEvent("LOOP");
        Program.Wait(2.5f);
        Assert.True(ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
    }

    [Fact]
    public void APursuerInSkillAndAttackRangeTakesTheSkillAndStops()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        Vector3 at = wolf.transform.position;
        PlayMakerFSM level = Fsm("Level",
            S("Pursue", "SKILL>Skill ATTACK>Attack", new RPG_Pursue { gameObject = On(wolf.gameObject), targetObject = Go(hero.gameObject), pursueSpeed = 5,
                attackDis = 3, sk1Rate = 100, sk1Dis = 3, sk1GetEvent = "SKILL", getEvent = "ATTACK" }),
            S("Skill", ""), S("Attack", ""));
        Program.Run(1);
        Assert.Equal("Skill", level.ActiveStateName);
        Assert.Equal(at, wolf.transform.position);
    }

    [Fact]
    public void ObjectsAreCreatedAtAnOffsetOrABindPointAndCleared()
    {
        Kit.Boot();
        GameObject spark = new GameObject("Spark");
        GameObject guard = new GameObject("Guard");
        guard.transform.position = new Vector3(2, 0, 0);
        guard.transform.rotation = Quaternion.Euler(0, 90, 0);
        new GameObject("BP_Top").transform.SetParent(guard.transform, false);
        FsmVector3 pos = new FsmVector3 { Name = "v_pos" };
        PlayMakerFSM level = Fsm("Level", 
            S("Ahead", "FINISHED>Spawn", new RPG_PosOffset { gameObject = Go(guard), storeVector = pos, offset = new FsmVector3 { Value = new Vector3(0, 0, 3) }, space = Space.Self }),
            S("Spawn", "FINISHED>Hold",
                new RPG_CreateObj { gameObject = Go(spark), storeObject = new FsmGameObject { Name = "v_ahead" }, position = new FsmVector3 { Name = "v_pos" } },
                new RPG_CreateObj { gameObject = Go(spark), storeObject = new FsmGameObject { Name = "v_top" }, parent = Go(guard), bindPoint = BindPoint.BP_Top, delayDestroy = 5 },
                new RPG_CreateObj { gameObject = Go(spark), storeObject = new FsmGameObject { Name = "v_above" }, spawnPoint = Go(guard), position = new FsmVector3 { Value = Vector3.up } }),
            S("Hold", "CLEAR>Clear"),
            S("Clear", "FINISHED>Done", new RPG_ClearChild { gameObject = On(guard), childPath = "BP_Top" }),
            S("Done", ""));
        level.FsmVariables.GetFsmVector3("v_pos").Value = guard.transform.position;
        Program.Run(1);
        Assert.Equal("Hold", level.ActiveStateName);
        GameObject ahead = level.FsmVariables.GetFsmGameObject("v_ahead").Value;
        GameObject top = level.FsmVariables.GetFsmGameObject("v_top").Value;
        // Three ahead of the guard, who faces +x.
        Assert.True(Vector3.Distance(new Vector3(5, 0, 0), ahead.transform.position) < 0.001f);
        Assert.Equal(new Vector3(2, 1, 0), level.FsmVariables.GetFsmGameObject("v_above").Value.transform.position);
        Assert.Equal("BP_Top", top.transform.parent.name);
        Assert.Same(guard.transform, top.transform.parent.parent);
        level.SendEvent("CLEAR");
        Assert.Equal("Done", level.ActiveStateName);
        Assert.False(top);
        Assert.True(ahead);
        Assert.NotNull(guard.transform.Find("BP_Top"));
    }

    [Fact]
    public void AMonsterPatrolsSeesAHeroPursuesAndAttacks()
    {
        Player hero = Kit.Play(1);
        Random.InitState(2);
        Vector3 spawn = new Vector3(12, 0, 0);
        Monster wolf = Spawn<Monster>("Monsters/Wolf", spawn);
        PlayMakerFSM ai = wolf.GetComponent<PlayMakerFSM>();
        ai.FsmVariables.GetFsmFloat("v_Skill1Rate").Value = 0;
        ai.FsmVariables.GetFsmFloat("v_Skill2Rate").Value = 0;
        // Out of its sight it walks about its spawn point.
        bool patrolled = false;
        for (int i = 0; i < 150; i++)
        {
            Program.Run(1);
            patrolled |= ai.ActiveStateName == "Patrol";
            Assert.InRange(Vector3.Distance(spawn, wolf.transform.position), 0, 3.4f);
            Assert.DoesNotContain(ai.ActiveStateName, new[] { "Pursue", "Attack" });
        }
        Assert.True(patrolled);
        Assert.Equal(6, ai.FsmVariables.GetFsmFloat("v_AlertRadius").Value);
        // The hero walks up to it: it sees him, runs at him and bites.
        Input.SetKey(KeyCode.D, true);
        Program.Wait(2);
        Input.SetKey(KeyCode.D, false);
        int hp = hero.curHP;
        Assert.True(Until(() => ai.ActiveStateName == "Pursue", 4));
        Assert.Same(hero.gameObject, ai.FsmVariables.GetFsmGameObject("v_target").Value);
        Assert.True(Until(() => ai.ActiveStateName == "Attack", 3));
        Assert.True(Vector3.Distance(hero.transform.position, wolf.transform.position) < 2);
        Assert.True(hero.curHP < hp);
        // Then it backs off and comes again (which way it runs is a roll); set beside the hero, with its
        // way out along his side, it slides past him to its point.
        wolf.transform.position = hero.transform.position + new Vector3(-1.1f, 0, 1.6f);
        Random.InitState(2);
        Assert.True(Until(() => ai.ActiveStateName == "Elude", 2));
        Assert.True(Until(() => ai.ActiveStateName == "Pursue", 3));
        Assert.InRange(Vector3.Distance(hero.transform.position, wolf.transform.position), 3.6f, 6.4f);
        // Struck back it reels, and at last it dies.
        Random.InitState(7);
        bool reeled = false;
        for (int i = 0; i < 600 && !wolf.IsDead(); i++)
        {
            if (i % 12 == 0) Program.Key("K");
            else Program.Run(1);
            reeled |= ai.ActiveStateName == "Hit";
        }
        Program.Run(1);
        Assert.True(reeled);
        Assert.Equal("Dead", ai.ActiveStateName);
        Assert.True(wolf.ani.GetCurrentAnimatorStateInfo(0).IsName("die"));
    }

    [Fact]
    public void AMonsterHealsItsWeakestAllyAndPouncesOnAHero()
    {
        Player hero = Kit.Play(1);
        // A wounded wolf lies near the hero, its AI off.
        Monster hurt = Spawn<Monster>("Monsters/Wolf", new Vector3(5, 0, 4));
        Monster wolf = Spawn<Monster>("Monsters/Wolf", new Vector3(5, 0, 0));
        PlayMakerFSM ai = wolf.GetComponent<PlayMakerFSM>();
        ai.FsmVariables.GetFsmFloat("v_Skill1Rate").Value = 0;
        ai.FsmVariables.GetFsmFloat("v_Skill2Rate").Value = 100;
        Program.Run(1);
        hurt.SetAI(false, false);
        hurt.OnTrapDamage(new TrapDamageParam(AState.Empty, Vector3.zero, 80, FFType.Null));
        Assert.Equal(40, hurt.curHP);
        // Its heal goes to the weakest monster about, which it runs to first.
        Assert.True(Until(() => ai.ActiveStateName == "GoHeal", 2));
        Assert.Same(hurt.gameObject, ai.FsmVariables.GetFsmGameObject("v_ally").Value);
        float far = Vector3.Distance(wolf.transform.position, hurt.transform.position);
        Assert.True(Until(() => ai.ActiveStateName == "Cast", 2));
        Assert.True(Vector3.Distance(wolf.transform.position, hurt.transform.position) < far - 1);
        Assert.True(hurt.curHP > 40);
        // Within skill range of the hero it leaps to his side and bites.
        ai.FsmVariables.GetFsmFloat("v_Skill1Rate").Value = 100;
        ai.FsmVariables.GetFsmFloat("v_Skill2Rate").Value = 0;
        Assert.True(Until(() => ai.ActiveStateName == "Attack", 3));
        Vector3 d = wolf.transform.position - hero.transform.position;
        d.y = 0;
        Assert.InRange(d.magnitude, 1.3f, 1.5f);
    }

    [Fact]
    public void AnNpcPatrolsAndTurnsToGreetAHeroWhoComesNear()
    {
        Player hero = Kit.Play(1);
        Random.InitState(4);
        Vector3 spawn = new Vector3(7, 0, 0);
        Npc man = Spawn<Npc>("Npcs/Villager", spawn);
        PlayMakerFSM ai = man.aiFsm;
        bool patrolled = false;
        for (int i = 0; i < 150; i++)
        {
            Program.Run(1);
            patrolled |= ai.ActiveStateName == "Patrol";
            Assert.InRange(Vector3.Distance(spawn, man.transform.position), 0, 3.4f);
        }
        Assert.True(patrolled);
        Assert.NotEqual("Greet", ai.ActiveStateName);
        Input.SetKey(KeyCode.D, true);
        Program.Wait(1.4f);
        Input.SetKey(KeyCode.D, false);
        // Near him it keeps greeting him, turned to him, with a smile over its head.
        Assert.True(Until(() => ai.ActiveStateName == "Greet", 8));
        Program.Wait(2.2f);
        Assert.Equal("Greet", ai.ActiveStateName);
        Vector3 toHero = (hero.transform.position - man.transform.position).normalized;
        Assert.True(Vector3.Dot(man.transform.forward, toHero) > 0.99f);
        Renderer face = man.face.GetComponentInChildren<Renderer>();
        Assert.Same(man.face.gameObject, ai.FsmVariables.GetFsmGameObject("v_face").Value);
        Assert.True(face.enabled);
        Input.SetKey(KeyCode.A, true);
        Program.Wait(1.5f);
        Input.SetKey(KeyCode.A, false);
        Program.Wait(2.5f);
        Assert.NotEqual("Greet", ai.ActiveStateName);
        Assert.False(face.enabled);
    }

    [Fact]
    public void AThrownDartFliesToTheNearestMonsterHurtsAndBindsIt()
    {
        Player hero = Kit.Play(1);
        Random.InitState(5);
        Monster wolf = Spawn<Monster>("Monsters/Wolf", new Vector3(0, 0, 8));
        Program.Run(1);
        ItemDartData dart = (ItemDartData)ResMgr.QueryItem(10610001);
        Team.Get.bag.SetItemCount(dart.ID, 3);
        // The dart's use: the hero throws at the monster in reach; its FSM flies the dart and applies it.
        PlayMakerFSM fsm = dart.OnUse(hero);
        Assert.Equal(2, Team.Get.bag.ItemCount(dart.ID));
        Assert.Same(wolf, fsm.FsmVariables.GetFsmObject("v_target").Value);
        Assert.True(Until(() => fsm.ActiveStateName == "Fly", 2));
        GameObject bullet = fsm.FsmVariables.GetFsmGameObject("v_bullet").Value;
        Assert.True(bullet);
        Assert.True(Until(() => fsm.ActiveStateName == "Done", 2));
        Assert.False(bullet);
        Assert.Equal(120 - 30, wolf.curHP);
        Assert.True(wolf.m_Buffer.ContainSState(SpeState.定身));
        Assert.Same(hero.gameObject, wolf.aiFsm.FsmVariables.GetFsmGameObject("v_target").Value);
    }

    [Fact]
    public void AMissileGivenItsTargetBeforeItsFirstFrameTurnsToIt()
    {
        Kit.Boot();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(10, 0, 0);
        SkillMissile missile = new GameObject("Missile").AddComponent<SkillMissile>();
        missile.m_FlySpeed = Vector3.forward * 5;
        missile.Init(target.transform, null);
        Program.Wait(0.5f);
        Assert.True(missile.transform.position.x > 1);
    }

    [Fact]
    public void TeammatesNotUnderControlFollowTheHero()
    {
        Player hero = Kit.Play(1, 2);
        Player mate = Team.Get.QueryPlayer(2);
        PlayMakerFSM ai = mate.aiFsm;
        Assert.True(ai.enabled);
        Assert.False(hero.aiFsm.enabled);
        // The hero walks off; the teammate runs after him and stops close by.
        Input.SetKey(KeyCode.A, true);
        Program.Wait(2);
        Assert.Equal("Follow", ai.ActiveStateName);
        Assert.True(mate.ani.GetCurrentAnimatorStateInfo(0).IsName("run"));
        Input.SetKey(KeyCode.A, false);
        Program.Wait(1.5f);
        Assert.Equal("Idle", ai.ActiveStateName);
        Assert.True(mate.transform.position.x < -5);
        Assert.InRange(Vector3.Distance(hero.transform.position, mate.transform.position), 1, 2.5f);
        // Control passes to the teammate: now the first hero follows him.
        Program.Key("M");
        Assert.Same(mate, ResMgr.curCtrlPlayer);
        Assert.True(hero.aiFsm.enabled);
        Input.SetKey(KeyCode.D, true);
        Program.Wait(2);
        Input.SetKey(KeyCode.D, false);
        Program.Wait(1.5f);
        Assert.True(hero.transform.position.x > -3);
        Assert.InRange(Vector3.Distance(hero.transform.position, mate.transform.position), 1, 2.5f);
    }
}
