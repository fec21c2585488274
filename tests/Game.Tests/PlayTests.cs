/*
 * Drives the game through its own frame loop to check movement, camera following, team switching,
 * attacks, skills and the combat arithmetic. Each test starts a fresh play with the listed hero
 * IDs, then feeds keys or pointer events and steps time with Program.Wait and Program.Run. It
 * asserts on actors, team state and UI objects found by clone name. Key state goes through
 * Input.SetKey, and Program.Key sends a single press. A key held with SetKey stays down until it
 * is released, so every test that holds one also lets go of it.
 */
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Kit;

// Issue 8.1-8.5: moving, the team, attacks, skills and combat, played with the keys on the frame loop.
public class PlayTests
{
    /// <summary>
    /// Holds a key for a span of game time, then releases it and steps one more frame so the
    /// release is processed before the caller asserts.
    /// </summary>
    static void Hold(KeyCode k, float sec)
    {
        Input.SetKey(k, true);
        Program.Wait(sec);
        Input.SetKey(k, false);
        Program.Run(1);
    }

    // The newest popup over an actor: its prefab's name and its text.
    static string Popup(Actor a)
    {
        // New popups are appended under bpTop, so the last child is the newest. The result has the
        // form "PopupPlayer(Clone):20".
        Transform t = a.bpTop.GetChild(a.bpTop.childCount - 1);
        return t.name + ":" + t.GetComponent<Text>().text;
    }

    /// <summary>
    /// The path is relative to the skill panel clone. A greyed-out button reads false, whether for
    /// lack of points or because it is cooling down.
    /// </summary>
    static bool Interactable(string path) { return Kit.UI("SkillPanel(Clone)/" + path).GetComponent<Button>().interactable; }

    [Fact]
    public void WasdMovesTheHeroAlongTheCameraWhichFollows()
    {
        Player hero = Kit.Play(1);
        // The camera's offset from the hero is captured before moving, so the test can check that
        // it is kept exactly once the hero stops.
        Vector3 cam = ResMgr.curCam.transform.position - hero.transform.position;
        Input.SetKey(KeyCode.W, true);
        Program.Wait(1);
        Assert.True(hero.ani.GetCurrentAnimatorStateInfo(0).IsName("run"));
        Input.SetKey(KeyCode.W, false);
        // Two frames after release give the animator time to leave "run" for "idle".
        Program.Run(2);
        Assert.True(hero.ani.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        // The camera looks down at the hero, so W walks along its forward on the ground.
        Assert.InRange(hero.transform.position.z, 4, 5);
        Assert.Equal(0, hero.transform.position.x, 3);
        // A drift under 0.01 in the camera-to-hero offset means the camera moved by the same
        // amount as the hero.
        Assert.True((ResMgr.curCam.transform.position - hero.transform.position - cam).magnitude < 0.01f);
        // Holding D for one second carries the hero about 5 units along +x, the same distance W
        // gave along +z.
        Hold(KeyCode.D, 1);
        Assert.InRange(hero.transform.position.x, 4.5f, 5.5f);
    }

    [Fact]
    public void TheOnScreenStickMovesTheHeroAsTheKeysDo()
    {
        Player hero = Kit.Play(1);
        GameObject joy = Kit.UI("JoyPanel(Clone)");
        // The pointer is put 80 pixels to the right of the stick's centre, so the drag points
        // along +x on screen and the hero should walk along +x with z unchanged.
        Input.mousePosition = joy.transform.Find("JoyStick").position + new Vector3(80, 0, 0);
        PointerSim.Down(joy);
        Program.Wait(1);
        Assert.True(joy.transform.Find("JoyStickPressed").gameObject.activeSelf);
        // After release the hero must stop: it ends idle, having moved about 5 units over the held
        // second.
        PointerSim.Up(joy);
        Program.Wait(1);
        Assert.InRange(hero.transform.position.x, 4.5f, 5.5f);
        Assert.Equal(0, hero.transform.position.z, 3);
        Assert.True(hero.ani.GetCurrentAnimatorStateInfo(0).IsName("idle"));
    }

    [Fact]
    public void ALeadRailPutsTheCameraOnItsLineAndTurnsTheKeysWithIt()
    {
        Player hero = Kit.Play(1);
        // The rail sits just behind the hero at z = -1, so the hero is on it from the first frame
        // and the camera snaps to the rail's line.
        Kit.Place("Paths/LeadRail", new Vector3(0, 0, -1));
        Program.Run(2);
        Vector3 cam = ResMgr.curCam.transform.position;
        // Camera x and y are compared to two decimals, and they must stay the same after moving,
        // which shows the camera slides only along z with the hero.
        Assert.Equal(6, cam.x, 2);
        Assert.Equal(5, cam.y, 2);
        // The camera now looks along -x, so D walks the hero along the rail and the camera with it.
        Hold(KeyCode.D, 1);
        Assert.True(hero.transform.position.z > 3);
        Vector3 now = ResMgr.curCam.transform.position;
        Assert.Equal(6, now.x, 2);
        Assert.Equal(5, now.y, 2);
        Assert.True(now.z > cam.z + 2);
    }

    [Fact]
    public void ARailWithoutTheOptionalCamRotateSetsUpWithoutError()
    {
        Kit.Play(1);
        GameObject rail = Kit.Place("Paths/LeadRail", new Vector3(0, 0, 100));
        // The CamRotate child is destroyed immediately, so the copy made below starts up with no
        // such child at all.
        UnityEngine.Object.DestroyImmediate(rail.transform.Find("CamRotate").gameObject);
        var log = new System.IO.StringWriter();
        System.IO.TextWriter was = System.Console.Out;
        // Console output is redirected only around the Instantiate call, so the copy's setup is
        // the only source of anything captured in the log.
        System.Console.SetOut(log);
        UnityEngine.Object.Instantiate(rail);
        // Console.Out is restored before the assertion, so later output goes to the normal console
        // again.
        System.Console.SetOut(was);
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void ACornerRailTurnsTheCameraTheShortWayAcrossNorth()
    {
        Kit.Play(1);
        GameObject rail = Kit.Place("Paths/LeadRail", new Vector3(0, 0, -1));
        rail.GetComponent<LeadRail>().m_Type = LeadRail.Type.摄像机转角;
        rail.transform.Find("CamRotate/A").rotation = Quaternion.Euler(0, 350, 0);
        rail.transform.Find("CamRotate/B").rotation = Quaternion.Euler(0, 10, 0);
        // Turning the long way, from 350 down through 180 to 10, would sweep 340 degrees and give
        // 316 a tenth of the way along, not 352.
        Program.Run(2);
        // A tenth of the way along the rail, the yaw is a tenth of the 20 degrees from 350 to 10.
        Assert.Equal(352, ResMgr.curCam.transform.rotation.eulerAngles.y, 0);
    }

    [Fact]
    public void TheCameraFadesWhatHidesTheHeroAndStaysInFrontOfTerrain()
    {
        Player hero = Kit.Play(1);
        var wall = new GameObject("Wall");
        // The wall is on layer 1 and the hill on layer 20. These two layers separate what the
        // camera fades from what pushes it closer.
        wall.layer = 1;
        // With the camera at its follow offset of 6 up and 8 back, the wall is placed about
        // half-way along the line from the camera to the hero.
        wall.transform.position = new Vector3(0, 3.6f, -4);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        Renderer r = wall.AddComponent<MeshRenderer>();
        Program.Run(1);
        // The wall's renderer starts blocking the view, so the camera swaps its material onto the
        // alpha shader.
        Assert.Same(ResMgr.solidData.alphaShader, r.material.shader);
        Hold(KeyCode.D, 1);
        // Five units to the side, the 4-wide wall no longer covers the hero, so its material
        // leaves the alpha shader.
        Assert.NotSame(ResMgr.solidData.alphaShader, r.material.shader);
        var hill = new GameObject("Hill");
        hill.layer = 20;
        // 4.5 up and 6 back is three quarters of the way along the 6-by-8 camera offset, so the
        // hill lies on the camera's line.
        hill.transform.position = hero.transform.position + new Vector3(0, 4.5f, -6);
        hill.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        Program.Run(1);
        // The normal follow distance is 10 (the square root of 6² + 8²). Less than 8 means the
        // camera has moved in front of the hill.
        Assert.True((ResMgr.curCam.transform.position - hero.transform.position).magnitude < 8);
    }

    [Fact]
    public void MPassesControlToTheNextLivingHero()
    {
        Player hero = Kit.Play(1, 2, 3);
        Player yg = Team.Get.QueryPlayer(2), mf = Team.Get.QueryPlayer(3);
        // With hero 3 at zero HP, switching from hero 2 must skip it and wrap round to hero 1. The
        // button step below checks this.
        mf.m_CurAttr.curHp = 0;
        Program.Key("M");
        Assert.Same(yg, ResMgr.curCtrlPlayer);
        Assert.Equal("幽光", Txt("RolePanel(Clone)/Name"));
        // Control passes with the camera: it takes the same (0, 6, -8) offset from the new hero,
        // and the AI state machine is on only for the heroes not under control.
        Assert.True((ResMgr.curCam.transform.position - yg.transform.position - new Vector3(0, 6, -8)).magnitude < 0.01f);
        Assert.True(hero.aiFsm.enabled);
        Assert.False(yg.aiFsm.enabled);
        // The switch button, once a level has shown it, does the same.
        ResMgr.gevent.Add(-12);
        ResMgr.UI_JoyStick.Show(true, 0);
        Program.Click("JoyPanel/SwitchButton");
        Assert.Same(hero, ResMgr.curCtrlPlayer);
        Hold(KeyCode.W, 1);
        // Walking checks that input now reaches hero 1 again, after control came back to it.
        Assert.True(hero.transform.position.z > 4);
    }

    [Fact]
    public void HeroesJoinAndLeaveAndWhenAllHaveFallenTheDiePanelOpens()
    {
        Player hero = Kit.Play(1, 2, 3, 4);
        Player yzs = Team.Get.QueryPlayer(4);
        // Hero 4 is on the team but starts inactive and out of battle, so it never takes control
        // or joins the counts below.
        Assert.False(yzs.gameObject.activeSelf);
        Assert.False(Team.Get.IsInBattle(yzs));
        // Hero 1 leaves through the level action. After two frames, control has passed to hero 2
        // and three members remain.
        Level(null, new RPG_PlayerLeave { gameObject = Go(hero.gameObject) });
        Program.Run(2);
        Player yg = ResMgr.curCtrlPlayer;
        Assert.Equal(2, yg.data.ID);
        Assert.Equal(3, Team.Get.MemberCount());
        Team.Get.QueryPlayer(3).m_CurAttr.curHp = 0;
        yg.m_CurAttr.curHp = 1;
        Monster wolf = Wolf(new Vector3(2, 0, 1.5f));
        // The wolf's basic attack is applied directly from the wolf to hero 2. With 1 HP, the hero
        // dies at once, and with hero 3 already at zero no battle hero is left standing.
        wolf.data.pugong.HitOther(wolf.gameObject, yg.gameObject);
        Assert.True(yg.IsDead());
        Program.Wait(1);
        Assert.NotNull(Kit.UI("DiePanel(Clone)"));
        // Once the whole team has fallen, manual control is switched off and the die panel is
        // opened.
        Assert.False(ResMgr.manulCtrl);
    }

    [Fact]
    public void KStrikesTheNearestMonsterForSpAndCombo()
    {
        Player hero = Kit.Play(1);
        // Two wolves stand at about 2.2 and 3.6 units from the hero. Only the nearer one is
        // struck, and the hero turns to face it.
        Monster near = Wolf(new Vector3(1, 0, 2)), far = Wolf(new Vector3(-2, 0, 3));
        Program.Key("K");
        Program.Run(3);
        // 19²/(19+8) for str 19 against def 8, ×1.5 as metal beats wood: 20.
        Assert.Equal(100, near.curHP);
        Assert.Equal(120, far.curHP);
        Assert.Equal("PopupPlayer(Clone):20", Popup(near));
        Assert.True(Vector3.Angle(hero.transform.forward, near.transform.position - hero.transform.position) < 1);
        // One landed basic strike gives the team 5 SP.
        Assert.Equal(5, Team.Get.sp);
        Program.Wait(1);
        // After a second of game time, the animator's Blend parameter reads 1.
        Assert.Equal(1, hero.ani.GetFloat("Blend"));
        Program.Key("K");
        Program.Run(3);
        // The second strike deals the same 20 (100 to 80), and the combo counter shows 2.
        Assert.Equal(80, near.curHP);
        Assert.Equal("2", Txt("ComboPanel(Clone)/Num"));
    }

    [Fact]
    public void HoldingKChargesAndReleasingItStrikesAndKnocksBack()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        // K stays down, so the attack charges. The charge effect object exists while holding, and
        // is destroyed once the key is released.
        Input.SetKey(KeyCode.K, true);
        Program.Wait(1.5f);
        GameObject charged = hero.jqBuffEffectObject;
        Assert.True(charged);
        // Even while K is still held the wolf is down to 100 from 120, a normal 20-point strike.
        // The released charge then takes it from 100 to 50.
        Assert.Equal(100, wolf.curHP);
        Input.SetKey(KeyCode.K, false);
        Program.Wait(1);
        Assert.False(charged);
        // The charged strike: 13.37 × 2.5 × 1.5 = 50.
        Assert.Equal(50, wolf.curHP);
        // The charged strike knocks the wolf from z = 2 to about z = 5.
        Assert.InRange(wolf.transform.position.z, 4.5f, 5.5f);
        // A trap's knock upward dies away as the sideways one does.
        hero.OnTrapDamage(new TrapDamageParam(AState.Hit, Vector3.up * 5, 0, FFType.Null));
        Program.Wait(1);
        // A one-second wait after the upward knock of 5 leaves the hero back between heights 1 and
        // 1.5.
        Assert.InRange(hero.transform.position.y, 1, 1.5f);
    }

    [Fact]
    public void TheAttackKeyWithNoMonsterNearInteracts()
    {
        Player hero = Kit.Play(1);
        // The box is two units to the right. The wolf at z = 5 is out of attack range, so K does
        // not strike and falls through to interaction.
        PlayMakerFSM box = Kit.Place("Props/Box", new Vector3(2, 0, 0)).GetComponent<PlayMakerFSM>();
        Wolf(new Vector3(0, 0, 5));
        Program.Run(1);
        Program.Key("K");
        // The box's PlayMaker state machine moves into "Opened" on the same press, and the hero
        // turns to face +x toward it.
        Assert.Equal("Opened", box.ActiveStateName);
        Assert.True(Vector3.Angle(hero.transform.forward, Vector3.right) < 1);
    }

    [Fact]
    public void JRollsForXpAndNoHitLandsMeanwhile()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 1.5f));
        Team.Get.xp = 30;
        Program.Key("J");
        // A roll costs 20 XP (30 down to 10). The hero is in Roll at once, and a wolf hit during
        // it leaves HP full.
        Assert.Equal(10, Team.Get.xp);
        Assert.Equal(AState.Roll, hero.astate);
        wolf.data.pugong.HitOther(wolf.gameObject, hero.gameObject);
        Assert.Equal(hero.maxHP, hero.curHP);
        Program.Wait(1);
        Assert.Equal(AState.Idle, hero.astate);
        // With 10 XP, which is below the 20 a roll costs, the roll button greys out and J does
        // nothing: XP and state stay unchanged.
        Assert.False(Interactable("Roll/Button"));
        Program.Key("J");
        Assert.Equal(10, Team.Get.xp);
        Assert.Equal(AState.Idle, hero.astate);
    }

    [Fact]
    public void LAndHCastForSpAndAreGreyWithoutIt()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        Team.Get.sp = 10;
        Program.Run(1);
        // With 10 SP the skill 1 button is grey and L does nothing. At 30 SP the cast leaves 10,
        // so skill 1 costs 20.
        Assert.False(Interactable("Skill1/Button"));
        Program.Key("L");
        Assert.Equal(120, wolf.curHP);
        Team.Get.sp = 30;
        Program.Run(1);
        Program.Key("L");
        Program.Run(2);
        Assert.Equal(10, Team.Get.sp);
        // Skill 1 deals twice the base damage with no element: 26, and flings the wolf 2 back.
        Assert.Equal(94, wolf.curHP);
        Program.Wait(1);
        // After the wolf was flung back to about z = 4, it is moved back to z = 2 so skill 2 can
        // reach it.
        Assert.InRange(wolf.transform.position.z, 3.5f, 4.5f);
        // Skill 2 is learned at level 2.
        Assert.Null(hero.m_Skill.skill2);
        // 100 fight experience raises the hero to level 2, and skill 2 (ID 103) is learned and its
        // button shown.
        Team.Get.AddExp(100, -1, ExpType.Fight);
        Assert.Equal(2, hero.level);
        Assert.Equal(103, hero.m_Skill.skill2.m_ID);
        Assert.True(Kit.UI("SkillPanel(Clone)/Skill2").activeSelf);
        wolf.transform.position = new Vector3(0, 0, 2);
        Team.Get.sp = 40;
        // Not while the hero is sealed.
        hero.m_Buffer.AddSState(SpeState.封印);
        Program.Key("H");
        // While the hero is sealed, H neither casts nor spends SP. Once the seal is lifted, the
        // cast spends all 40.
        Assert.Equal(40, Team.Get.sp);
        hero.m_Buffer.RemoveSState(SpeState.封印);
        Program.Run(1);
        Program.Key("H");
        Program.Run(2);
        Assert.Equal(0, Team.Get.sp);
        Assert.True(wolf.curHP < 94);
        // Skill 2 stuns for its duration: the wolf is held, then moves again.
        Assert.True(wolf.m_Buffer.ContainSState(SpeState.眩晕));
        // A stunned wolf's animator speed is held at 0. After two seconds the stun has lapsed and
        // the speed is back to 1.
        Assert.Equal(0, wolf.ani.speed);
        Program.Wait(2);
        Assert.False(wolf.m_Buffer.ContainSState(SpeState.眩晕));
        Assert.Equal(1, wolf.ani.speed);
    }

    [Fact]
    public void LOfYouGuangFiresAProjectileThatHitsWhatItMeets()
    {
        Player hero = Kit.Play(2);
        Monster wolf = Wolf(new Vector3(0, 0, 6));
        // Hero 2's skill launches a SkillHuoQiu object. The wolf, 6 units away, is still untouched
        // two frames after the press.
        Team.Get.sp = 20;
        Program.Run(1);
        Program.Key("L");
        Program.Run(2);
        Assert.Equal(120, wolf.curHP);
        // Single() also checks that exactly one projectile exists. It is destroyed once it meets
        // the wolf, which Unity's overloaded bool makes read false.
        SkillHuoQiu ball = Object.FindObjectsOfType<SkillHuoQiu>().Single();
        Program.Wait(1);
        Assert.False(ball);
        // 16²/(16+8) × 2 = 21.
        Assert.Equal(99, wolf.curHP);
    }

    [Fact]
    public void StrikesGrowTheBasicAttackUntilItTeachesTheNextSkill()
    {
        Player hero = Kit.Play(1);
        Wolf(new Vector3(0, 0, 2));
        SkillNode pugong = hero.m_Skill.pugong;
        // Starting the basic attack's development at 28 puts the threshold two strikes away. Each
        // landed strike adds 1.
        hero.m_Skill.AddDevelop(pugong, 28);
        Program.Key("K");
        Program.Wait(1);
        Assert.Equal(29, hero.m_Skill.QueryDevelop(pugong.m_ID));
        Assert.Null(hero.m_Skill.skill2);
        Program.Key("K");
        Program.Run(3);
        Assert.Equal(30, hero.m_Skill.QueryDevelop(pugong.m_ID));
        // Reaching 30 on the basic attack teaches skill 103, and a text containing "习得" appears on
        // screen.
        Assert.Equal(103, hero.m_Skill.skill2.m_ID);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text.Contains("习得"));
    }

    [Fact]
    public void UCastsTheFabaoSkillOnlyOffCooldown()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 4));
        // The fabao put on grows to its end, as hits on monsters grow it, and gives its skill.
        hero.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(Fabao));
        // Adding 150 development brings the fabao to its end at once, which shows its skill
        // button.
        hero.m_Equip.AddDevelop(150);
        Program.Run(1);
        Assert.True(Kit.UI("SkillPanel(Clone)/FaBaoSkill").activeSelf);
        Program.Key("U");
        Program.Wait(1);
        // The first U press does not hurt the wolf. After a further 4.5 seconds the button is
        // usable, and only that cast lands.
        Assert.Equal(120, wolf.curHP);
        Program.Wait(4.5f);
        Assert.True(Interactable("FaBaoSkill/CDButton"));
        Program.Key("U");
        Program.Wait(1);
        int hp = wolf.curHP;
        Assert.True(hp < 120);
        Assert.False(Interactable("FaBaoSkill/CDButton"));
        // One second after the cast, the cooldown overlay's fill reads between 0.7 and 0.85, so
        // the fill shrinks as the cooldown runs down.
        Assert.InRange(Kit.UI("SkillPanel(Clone)/FaBaoSkill/CDButton/CD").GetComponent<Image>().fillAmount, 0.7f, 0.85f);
        Program.Key("U");
        Program.Wait(1);
        // A press during the cooldown does no damage, and neither does one after the fabao is
        // taken off, even once five seconds have passed.
        Assert.Equal(hp, wolf.curHP);
        // Taken off, the fabao takes its skill with it; put on again, it gives it back.
        hero.m_Equip.TakeOff(ItemEquipData.iSubType.法宝);
        Program.Wait(5);
        Program.Key("U");
        Program.Wait(1);
        Assert.Equal(hp, wolf.curHP);
        hero.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(Fabao));
        Program.Wait(6);
        Program.Key("U");
        Program.Wait(1);
        // Putting the fabao back on and waiting six seconds lets U strike again.
        Assert.True(wolf.curHP < hp);
    }

    [Fact]
    public void AFallenHeroPassesControlOnAndARelivePointRaisesTheTeam()
    {
        Player hero = Kit.Play(1, 2);
        Player yg = Team.Get.QueryPlayer(2);
        // With 1 HP, hero 1 dies from a single wolf hit. After a second, control has passed to
        // hero 2 and hero 1 plays "die".
        hero.m_CurAttr.curHp = 1;
        Monster wolf = Wolf(new Vector3(0, 0, 1.5f));
        wolf.data.pugong.HitOther(wolf.gameObject, hero.gameObject);
        Assert.True(hero.IsDead());
        Program.Wait(1);
        Assert.Same(yg, ResMgr.curCtrlPlayer);
        Assert.True(hero.ani.GetCurrentAnimatorStateInfo(0).IsName("die"));
        yg.m_CurAttr.curHp = 1;
        Vector3 at = yg.transform.position;
        // The relive point is put at (10, 0, 0). Only the fallen hero is moved there, and with
        // showEffect set it gets a Relive(Clone) child.
        Level(null, new RPG_Relive { showEffect = true }).transform.position = new Vector3(10, 0, 0);
        Program.Run(2);
        Assert.False(hero.IsDead());
        // The living are healed where they stand.
        Assert.Equal(yg.maxHP, yg.curHP);
        Assert.Equal(at, yg.transform.position);
        Assert.Equal(hero.maxHP, hero.curHP);
        Assert.Equal(new Vector3(10, 0, 0), hero.transform.position);
        Assert.NotNull(hero.transform.Find("Relive(Clone)"));
        // Raised, the teammate gets up and follows the hero under control.
        Program.Wait(3);
        Assert.InRange(Vector3.Distance(hero.transform.position, yg.transform.position), 0, 3);
    }

    // Damage rules: base att²/(att+def) × the skill's rate; metal beats wood ×1.5 and fire ×0.75 on basic
    // attacks only; skills add 灵力 percent instead; a back hit doubles and shows the 暴击 popup.
    [Fact]
    public void DamageFollowsElementsSpiritualityAndBackHits()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        SkillNode pugong = hero.m_Skill.pugong, skill1 = hero.m_Skill.skill1;
        // 19²/(19+8) = 13.37, and ×1.5 for metal against a wood wolf gives 20. Against fire, ×0.75
        // gives 10.03, which becomes 10. Against metal, with no factor, it is 13.
        Assert.Equal(20, pugong.GetDamage(hero, wolf));
        wolf.m_Data.WuXing = ActorData.WXAttr.火;
        Assert.Equal(10, pugong.GetDamage(hero, wolf));
        wolf.m_Data.WuXing = ActorData.WXAttr.金;
        Assert.Equal(13, pugong.GetDamage(hero, wolf));
        // Skill 1 is ×2 with no element factor, giving 26.7, which becomes 26. Adding 50% 灵力 gives
        // 26.74 × 1.5 = 40.1, which becomes 40.
        Assert.Equal(26, skill1.GetDamage(hero, wolf));
        hero.m_CurAttr.curSpirituality = 50;
        Assert.Equal(40, skill1.GetDamage(hero, wolf));
        // The wolf turns away: the strike lands in its back.
        wolf.transform.rotation = Quaternion.identity;
        Program.Key("K");
        Program.Run(3);
        // The wolf is metal here, so the back hit is 13.37 × 2 = 26.7, shown as 26 in the 暴击
        // popup, and 120 − 26 = 94.
        Assert.Equal("PopupBaoJi(Clone):26", Popup(wolf));
        Assert.Equal(94, wolf.curHP);
    }

    // A miss needs the skill's hit ratio to fail and the target's 身法 to win against 命中.
    [Fact]
    public void AMissShowsTheDodgePopupAndDoesNoDamage()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        // A huge alg and a zero hit ratio make both conditions for a miss hold, so the strike
        // misses every time.
        wolf.m_TempAttr.alg = 1000000;
        hero.m_Skill.pugong.m_HitRatio = 0;
        Program.Key("K");
        Program.Run(3);
        Assert.Equal("PopupMiss(Clone):闪避", Popup(wolf));
        Assert.Equal(120, wolf.curHP);
    }

    // Hits on heroes scale with difficulty (×0.5, ×1, ×1.5, ×2); a hero not under control takes 10%.
    [Fact]
    public void DamageToHeroesScalesWithDifficultyAndControl()
    {
        Player hero = Kit.Play(1, 4);
        Player yzs = Team.Get.QueryPlayer(4);
        Monster wolf = Wolf(new Vector3(0, 0, 1.5f));
        // 13²/(13+15) = 6 at Normal, twice that at Inferno.
        int hp = hero.curHP;
        wolf.data.pugong.HitOther(wolf.gameObject, hero.gameObject);
        Assert.Equal("PopupEnemy(Clone):6", Popup(hero));
        ResMgr.difficulty = DC.Inferno;
        wolf.data.pugong.HitOther(wolf.gameObject, hero.gameObject);
        Assert.Equal("PopupEnemy(Clone):12", Popup(hero));
        // The two hits, 6 at the default difficulty and 12 at Inferno, total 18.
        Assert.Equal(hp - 18, hero.curHP);
        yzs.m_CurAttr.curDef = 0;
        wolf.data.pugong.HitOther(wolf.gameObject, yzs.gameObject);
        // 169/14 = 12, ×2 = 24, 10% of it: 2.
        Assert.Equal(yzs.maxHP - 2, yzs.curHP);
    }

    // Experience loses 10% for each level the hero is above the source (at least 10%); only living
    // battle heroes gain it.
    [Fact]
    public void ExperienceFallsWithTheLevelGap()
    {
        Player hero = Kit.Play(1, 2, 3);
        Player yg = Team.Get.QueryPlayer(2), mf = Team.Get.QueryPlayer(3);
        hero.m_CurAttr.level = 3;
        yg.m_CurAttr.level = 30;
        mf.m_CurAttr.curHp = 0;
        // Hero 1 is two levels above the source: 20% off 50 gives 40. Hero 2 is 29 levels above,
        // so it keeps the 10% floor: 5. Hero 3 has 0 HP and gains nothing.
        Team.Get.AddExp(50, 1, ExpType.Fight);
        Assert.Equal(40, hero.m_CurAttr.curExp);
        Assert.Equal(5, yg.m_CurAttr.curExp);
        Assert.Equal(0, mf.m_CurAttr.curExp);
    }

    // A hit reaction needs the skill's hit rate or the luck roll (attacker luck − target luck in percent).
    [Fact]
    public void LuckMakesAHitReactionThatTheHitRateMissed()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        SkillNode skill1 = hero.m_Skill.skill1;
        // With a hit rate of 0 and equal luck, the hit has no reaction, so the wolf stays at z =
        // 2.
        skill1.m_HitRate = 0;
        skill1.HitOther(hero.gameObject, wolf.gameObject);
        Program.Wait(1);
        Assert.Equal(2, wolf.transform.position.z, 2);
        hero.m_CurAttr.curLucky = 200;
        // ClearHurtSet empties the skill's record from the first call, so the second HitOther on
        // the same wolf is applied afresh. With 200 luck it knocks the wolf past z = 3.5.
        skill1.ClearHurtSet();
        skill1.HitOther(hero.gameObject, wolf.gameObject);
        Program.Wait(1);
        Assert.True(wolf.transform.position.z > 3.5f);
    }

    // The sword's poison goes on with the last strike of the chain, even while the hero is poisoned.
    [Fact]
    public void APoisonedHerosSwordStillPoisonsWhatItStrikes()
    {
        Player hero = Kit.Play(1);
        Team.Get.bag.Add(ResMgr.QueryItem(Sword), 1);
        hero.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(Sword));
        // Luck is raised to 200, and the hero is given state 7 for 20 before the strike.
        hero.m_CurAttr.curLucky = 200;
        hero.m_Buffer.LoadState(7, 20);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        SkillNode last = hero.m_Skill.pugong;
        while (last.m_Next) last = last.m_Next;
        last.HitOther(hero.gameObject, wolf.gameObject);
        Assert.True(wolf.m_Buffer.ContainSState(SpeState.中毒));
    }

    // At 10, 20, 40 and 80 hits in a row the hero gains by element (metal: 武术) 0.1, 0.2, 0.5 and 1.0 of 1..2.
    [Fact]
    public void ComboThresholdsRaiseTheAttributeOfTheHerosElement()
    {
        Player hero = Kit.Play(1);
        int str = hero.m_CurAttr.curStr;
        // Nine hits in a row give nothing. The tenth adds 0.1 of a roll from 1 to 2, so between
        // 0.1 and 0.2.
        for (int i = 0; i < 9; i++) Team.Get.m_Combo.Attack();
        Assert.Equal(0, hero.m_ComboAttr._str);
        Team.Get.m_Combo.Attack();
        Assert.InRange(hero.m_ComboAttr._str, 0.1f, 0.2f);
        for (int i = 10; i < 80; i++) Team.Get.m_Combo.Attack();
        // By 80 hits the gains add up to 0.1 + 0.2 + 0.5 + 1.0 = 1.8 times 1 to 2, so 1.8 to 3.6
        // in all. Whole points move into curStr, 1 to 3 of them, and the fraction stays in _str.
        Assert.InRange(hero.m_CurAttr.curStr - str, 1, 3);
        Assert.InRange(hero.m_ComboAttr._str + hero.m_CurAttr.curStr - str, 1.8f, 3.6f);
        Assert.Equal(hero.m_CurAttr.curDef, Team.Get.QueryPlayer(1).m_CurAttr.curDef);
    }
}
