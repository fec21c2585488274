/*
 * Plays through the main menu by clicks and key presses after Kit.Play has set up heroes, then
 * checks panel text and the game state behind it on Team.Get, ResMgr and each Player. Txt, Pick,
 * BagList and the item ids are used unqualified through the static import of Kit. The small
 * helpers shorten the checks: Bag reaches the team bag, Hero finds a member by data ID, Snap
 * flattens an object's public fields into one string so two states can be compared exactly, and
 * Rows reads a list's row names in order. The later tests call Bag, ItemData, Equip and Skill
 * methods directly to pin down the rules the panels rely on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Kit;

// The main menu (status, bag, equipment, skills, team, system) as a player clicks it, and the rules under it.
public class MenuTests
{
    /// <summary>
    /// Hierarchy paths to the content transforms whose children are the rows of the equip panel's
    /// bag list and of the skill list.
    /// </summary>
    const string EquipList = "MainEquipPanel(Clone)/BagView/ItemRect/Content", SkillList = "MainSkillPanel(Clone)/SkillListView/SkillRect/Content";

    static Bag Bag { get { return Team.Get.bag; } }
    /// <summary>
    /// List.Find returns null when no team member has that data ID.
    /// </summary>
    static Player Hero(int id) { return Team.Get.QueryAllPlayer().Find(x => x.data.ID == id); }
    /// <summary>
    /// Reads every public instance field of the object's runtime type and joins the values with
    /// commas. Private fields and properties are left out, so only public fields take part in a
    /// before/after comparison.
    /// </summary>
    static string Snap(object o) { return string.Join(",", o.GetType().GetFields().Select(f => f.GetValue(o))); }

    /// <summary>
    /// Takes the text under Button/Name of each child of the list content, in child order, so that
    /// a page's rows can be compared to an array of names.
    /// </summary>
    static List<string> Rows(string list)
    {
        Transform c = Kit.UI(list).transform;
        return Enumerable.Range(0, c.childCount).Select(i => Txt("Button/Name", c.GetChild(i))).ToList();
    }

    [Fact]
    public void EscOpensTheStatusHubWhosePagesEachOpenTheirPanel()
    {
        Player p = Kit.Play(1, 2);
        Program.Key("Escape");
        Assert.Equal("李朔", Txt("MainStatusPanel(Clone)/RoleRect/Content/Role (0)/Name"));
        Assert.Equal("幽光", Txt("MainStatusPanel(Clone)/RoleRect/Content/Role (1)/Name"));
        Assert.Equal(p.m_CurAttr.curStr.ToString(), Txt("MainStatusPanel(Clone)/RoleRect/Content/Role (0)/STR/Value"));
        // Index 0 is null because the page buttons are numbered from 1, so panels[i] is the panel
        // that Page i opens.
        string[] panels = { null, "MainEquipPanel", "MainSkillPanel", "MainBagPanel", "MainTeamPanel", "MainSystemPanel" };
        for (int i = 1; i < panels.Length; i++)
        {
            // Every round ends with the menu fully shut. The first round uses the hub opened by
            // Escape above, and later rounds press Return before clicking the hub's page.
            if (i > 1) Program.Key("Return");
            Program.Click("MainStatusPanel/PageBts/Page" + i);
            Assert.Null(Kit.UI("MainStatusPanel(Clone)"));
            // A page replaces the hub rather than stacking on it: its panel is the only entry on
            // escStack, so a single Escape closes everything and clears mainIsOpen.
            Assert.Equal(Kit.UI(panels[i] + "(Clone)"), ResMgr.escStack.Single());
            Program.Key("Escape");
            Assert.Null(Kit.UI(panels[i] + "(Clone)"));
            Assert.Empty(ResMgr.escStack);
            Assert.False(ResMgr.mainIsOpen);
        }
        // E opens the bag straight away, without the hub, and the bag's own close button also
        // leaves mainIsOpen false.
        Program.Key("E");
        Assert.NotNull(Kit.UI("MainBagPanel(Clone)"));
        Program.Click("MainBagPanel/CloseButton");
        Assert.Null(Kit.UI("MainBagPanel(Clone)"));
        Assert.False(ResMgr.mainIsOpen);
    }

    [Fact]
    public void TheBagListsItsItemsByPageWithIconNameAndCount()
    {
        Kit.Play(1, 2);
        // Thirteen different items, two of each. The first view lists all thirteen, and the six
        // page arrays below hold 3+6+1+1+1+1 = 13 names, so each item sits on exactly one page.
        foreach (int id in new[] { Sword, Armour, Fabao, RedDrug, Antidote, Wine, Elixir, Food, XianDan, Book, Recipe, Jade, Herb })
            Bag.Insert(id, 2, Bag.Resean.返包);
        Bag.money = 5000;
        Program.Key("E");
        Assert.Equal("5000", Txt("MainBagPanel(Clone)/Money/Text"));
        Assert.Equal(13, Rows(BagList).Count);
        Transform first = Kit.UI(BagList).transform.GetChild(0);
        Assert.Equal("青锋剑", Txt("Button/Name", first));
        Assert.Equal("2", Txt("Button/Num", first));
        Assert.Equal(ResMgr.QueryItem(Sword).Icon, first.Find("Button/Icon").GetComponent<Image>().sprite);
        // The attribute view describes the first row, so it shows the sword's +12.
        Assert.Contains("武术+12", Txt("MainBagPanel(Clone)/ItemAttrView/Text"));
        string[][] pages = {
            new[] { "青锋剑", "避毒衣", "乾坤圈" },
            new[] { "金创药", "解毒丹", "女儿红", "大力丸", "烤肉", "九转金丹" },
            new[] { "金创药方" }, new[] { "破军剑谱" }, new[] { "止血草" }, new[] { "玉佩" } };
        for (int i = 0; i < pages.Length; i++)
        {
            Program.Click("MainBagPanel/BagView/PageBts/Page" + (i + 1));
            Assert.Equal(pages[i], Rows(BagList));
        }
        // The book is 李朔's alone: with 幽光 chosen its page is empty.
        Program.Click("MainBagPanel/BagView/PageBts/Page4");
        Program.Click("MainBagPanel/SwitchRole/Role1");
        Assert.Empty(Rows(BagList));
    }

    [Fact]
    public void BagMenusUseADrugOnTheChosenHeroSetItsShortcutAndReadABook()
    {
        Player p = Kit.Play(1, 2);
        Player you = Hero(2);
        Bag.Insert(RedDrug, 3, Bag.Resean.返包);
        Bag.Insert(Antidote, 1, Bag.Resean.返包);
        Bag.Insert(Book, 1, Bag.Resean.返包);
        you.m_CurAttr.curHp -= 100;
        int hp = you.m_CurAttr.curHp;
        Program.Key("E");
        Program.Click("MainBagPanel/SwitchRole/Role1");
        // Pick opens the named row's menu and chooses the labelled entry. With Role1 (幽光) chosen,
        // the drug heals that hero by 50 and the stack drops from 3 to 2, both in the bag and in
        // the row's Num text.
        Pick(BagList, "金创药", "使用");
        Assert.Equal(hp + 50, you.m_CurAttr.curHp);
        Assert.Equal(2, Bag.ItemCount(RedDrug));
        Assert.Equal("2", Txt("Button/Num", Kit.UI(BagList).transform.GetChild(0)));
        // Each kind of consumable has its own shortcut: the drug goes to drugCut and the antidote
        // to jieyaoCut.
        Pick(BagList, "金创药", "放入快捷栏");
        Pick(BagList, "解毒丹", "放入快捷栏");
        Assert.Equal(ResMgr.QueryItem(RedDrug), you.drugCut);
        Assert.Equal(ResMgr.QueryItem(Antidote), you.jieyaoCut);
        // After 取消, clicking a row opens a new MenuBox. Escape closes only that box, leaving the
        // bag panel as the single escStack entry, and the antidote is not used.
        Pick(BagList, "解毒丹", "取消");
        PointerSim.Click(Kit.UI(BagList).transform.GetChild(0).Find("Button").gameObject);
        Program.Key("Escape");
        Assert.Null(Kit.UI("MenuBox(Clone)"));
        Assert.Equal(Kit.UI("MainBagPanel(Clone)"), ResMgr.escStack.Single());
        Assert.Equal(1, Bag.ItemCount(Antidote));

        Program.Click("MainBagPanel/SwitchRole/Role1");
        Assert.False(p.m_Skill.Exist(103));
        // Reading the book teaches 李朔 skill 103 and places it in skill2.
        Pick(BagList, "破军剑谱", "使用");
        Assert.True(p.m_Skill.Exist(103));
        Assert.Equal(103, p.m_Skill.skill2.m_ID);
    }

    [Fact]
    public void EquipFromTheBagThenTakeOffBySlotClick()
    {
        Player p = Kit.Play(1, 2);
        Bag.Insert(Sword, 1, Bag.Resean.返包);
        int str = p.m_CurAttr.curStr;
        Program.Key("E");
        // Choosing 装备 in the bag closes the bag and opens the equip panel. The current page's
        // button is non-interactable, the panel lists the sword and previews +12 STR in lime, and
        // it shows the hero's model under BindPoint, all before anything is put on.
        Pick(BagList, "青锋剑", "装备");
        Program.Run(1);
        Assert.Null(Kit.UI("MainBagPanel(Clone)"));
        Assert.False(Kit.UI("MainEquipPanel(Clone)/BagView/PageBts/Page1").GetComponent<Button>().interactable);
        Assert.Equal(new[] { "青锋剑" }, Rows(EquipList));
        Assert.Equal("<color=lime>+12</color>", Txt("MainEquipPanel(Clone)/AttrView/STR/Change"));
        Assert.Equal("LiShuoModel(Clone)", Kit.UI("MainEquipPanel(Clone)/Camera/BindPoint").transform.GetChild(0).name);

        // Equipping from the equip panel takes the sword out of the bag, raises STR by exactly 12
        // and fills the weapon slot with proficiency 0.
        Pick(EquipList, "青锋剑", "装备");
        Assert.Equal(ResMgr.QueryItem(Sword), p.m_Equip.weapon);
        Assert.Equal(str + 12, p.m_CurAttr.curStr);
        Assert.Equal(0, Bag.ItemCount(Sword));
        Assert.Empty(Rows(EquipList));
        Assert.True(Kit.UI("MainEquipPanel(Clone)/EquipView/Weapon/Icon").activeSelf);
        Assert.Equal("熟练度：<size=16>0</size>", Txt("MainEquipPanel(Clone)/EquipView/Weapon/Text"));
        Assert.Equal((str + 12).ToString(), Txt("MainEquipPanel(Clone)/AttrView/STR/Value"));

        // Clicking a filled slot takes the item off, puts it back in the bag and restores STR
        // exactly.
        Program.Click("MainEquipPanel/EquipView/Weapon");
        Assert.Null(p.m_Equip.weapon);
        Assert.Equal(str, p.m_CurAttr.curStr);
        Assert.Equal(1, Bag.ItemCount(Sword));
        Assert.False(Kit.UI("MainEquipPanel(Clone)/EquipView/Weapon/Icon").activeSelf);

        // Switching role changes both the name and the model under BindPoint.
        Program.Click("MainEquipPanel/SwitchRole/Role1");
        Assert.Equal("幽光", Txt("MainEquipPanel(Clone)/EquipView/Name/Text"));
        Assert.Equal("YouGuangModel(Clone)", Kit.UI("MainEquipPanel(Clone)/Camera/BindPoint").transform.GetChild(0).name);
    }

    [Fact]
    public void SkillSlotsEmptyOnClickAndTakeASkillFromTheList()
    {
        Player p = Kit.Play(1);
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page2");
        Assert.Equal("李朔", Txt("MainSkillPanel(Clone)/SkillView/RoleName/Text"));
        Assert.Contains(p.m_Skill.skill1.Name, Rows(SkillList));
        // The list holds skill1 but never the jiqi skill.
        Assert.DoesNotContain(p.m_Skill.jiqi.Name, Rows(SkillList));
        Assert.StartsWith("近身攻击身前之敌，每次击中可得集气。", Txt("MainSkillPanel(Clone)/SkillListView/Info"));
        SkillNode sk1 = p.m_Skill.skill1;
        Assert.True(Kit.UI("MainSkillPanel(Clone)/SkillView/Skill1/Icon").activeSelf);

        // Clicking a filled skill slot empties it. Choosing 放入快捷栏 on the list row puts the very
        // same SkillNode back into skill1.
        Program.Click("MainSkillPanel/SkillView/Skill1");
        Assert.Null(p.m_Skill.skill1);
        Assert.False(Kit.UI("MainSkillPanel(Clone)/SkillView/Skill1/Icon").activeSelf);
        Pick(SkillList, sk1.Name, "放入快捷栏");
        Assert.Equal(sk1, p.m_Skill.skill1);
        Assert.True(Kit.UI("MainSkillPanel(Clone)/SkillView/Skill1/Icon").activeSelf);

        // The list's Page1 is empty for this hero.
        Program.Click("MainSkillPanel/SkillListView/PageBts/Page1");
        Assert.Empty(Rows(SkillList));
    }

    [Fact]
    public void TeamPanelListsQuestsFinishedQuestsAndBiographiesAsRows()
    {
        Kit.Play(1, 2);
        Team.Get.quest.AddQuest(QuestType.主线, 1, "寻妹", "前往上清观打听妹妹的下落。");
        Team.Get.quest.AddQuest(QuestType.支线, 2, "采药", "替药铺采三株止血草。");
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page4");
        Transform quests = Kit.UI("MainTeamPanel(Clone)/TeamQuest/StrRect").transform;
        Assert.Equal("寻妹", Txt("Item (0)/Title", quests));
        // The tip is the quest type's tip, a full-width colon, a newline and two ideographic
        // spaces (U+3000) of indent, followed by the description.
        Assert.Equal(QuestTypeTip.tip(QuestType.支线) + "：\n\u3000\u3000替药铺采三株止血草。", Txt("Item (1)/Tip", quests));
        // With rows present, the Invalid placeholder is hidden, and the template row stays
        // inactive.
        Assert.False(quests.Find("Invalid").gameObject.activeSelf);
        Assert.False(quests.Find("ItemTemplate").gameObject.activeSelf);

        Program.Click("MainTeamPanel/PageBts/Page1");
        Assert.False(Kit.UI("MainTeamPanel(Clone)/TeamQuest").activeSelf);
        Transform finished = Kit.UI("MainTeamPanel(Clone)/TeamFinish/StrRect").transform;
        // With no finished quests, Invalid is shown and no Item rows exist.
        Assert.True(finished.Find("Invalid").gameObject.activeSelf);
        Assert.Null(finished.Find("Item (0)"));

        Program.Click("MainTeamPanel/PageBts/Page2");
        Transform bio = Kit.UI("MainTeamPanel(Clone)/Biography/StrRect").transform;
        // Both sides are sorted, so the biography rows may appear in either order.
        Assert.Equal(new[] { Hero(1).data.biography, Hero(2).data.biography }.OrderBy(x => x),
            new[] { "Item (0)", "Item (1)" }.Select(n => Txt(n + "/Title", bio)).OrderBy(x => x));
        Assert.StartsWith("李朔", Hero(1).data.biography);
    }

    [Fact]
    public void SystemPanelTurnsMusicAndSoundOffAndOnSavesLoadsAndExits()
    {
        Kit.Play(1);
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        // Page1 of BGM and of SE mutes each source, and Page0 unmutes it. The two settings are
        // independent.
        Program.Click("MainSystemPanel/SysSet/BGM/Page1");
        Program.Click("MainSystemPanel/SysSet/SE/Page1");
        Assert.True(ResMgr.soundMgr.bgm.mute);
        Assert.True(ResMgr.soundMgr.sound.mute);
        // The first Escape closes the system panel and the second opens the status hub again. The
        // mute survives the reopen, and the button of the current choice is shown
        // non-interactable.
        Program.Key("Escape");
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        Assert.True(ResMgr.soundMgr.bgm.mute);
        Assert.False(Kit.UI("MainSystemPanel(Clone)/SysSet/BGM/Page1").GetComponent<Button>().interactable);
        Program.Click("MainSystemPanel/SysSet/BGM/Page0");
        Assert.False(ResMgr.soundMgr.bgm.mute);
        Assert.True(ResMgr.soundMgr.sound.mute);

        // Save and Load each swap the system panel for the record panel after a second. Closing
        // the record panel leaves no menu open, so Escape and Page5 are needed to get back.
        Program.Click("MainSystemPanel/SysSet/Save");
        Program.Wait(1);
        Assert.Null(Kit.UI("MainSystemPanel(Clone)"));
        Assert.NotNull(Kit.UI("RecordPanel(Clone)"));
        Program.Click("RecordPanel/CloseButton");
        Program.Wait(1);
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        Program.Click("MainSystemPanel/SysSet/Load");
        Program.Wait(1);
        Assert.NotNull(Kit.UI("RecordPanel(Clone)"));
        Program.Click("RecordPanel/CloseButton");
        Program.Wait(1);
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        // Exit from this menu raises the quit request at once, with no wait.
        Program.Click("MainSystemPanel/SysSet/Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BagStacksClampToTheItemCapWhileMoneyHoldsALargeSum()
    {
        Kit.Play(1);
        // Stacks cap at 99: 60 + 60 gives 99, and a single 150 also gives 99. Money is not capped
        // and sums to 1002345.
        Bag.Insert(RedDrug, 60, Bag.Resean.拾取);
        Bag.Insert(RedDrug, 60, Bag.Resean.拾取);
        Assert.Equal(99, Bag.ItemCount(RedDrug));
        Bag.Insert(Wine, 150, Bag.Resean.拾取);
        Assert.Equal(99, Bag.ItemCount(Wine));
        Bag.Insert(Money, 1000000, Bag.Resean.拾取);
        Bag.Insert(Money, 2345, Bag.Resean.拾取);
        Assert.Equal(1002345, Bag.money);
        Bag.Dec(RedDrug);
        Assert.Equal(98, Bag.ItemCount(RedDrug));
        // Removing 200 from 98 and then calling Dec once more leaves the count at 0, not below it.
        // The empty entry stays in items until ClearEmpty removes it, while Wine's 99 stays.
        Bag.Remove(RedDrug, 200);
        Bag.Dec(RedDrug);
        Assert.Equal(0, Bag.ItemCount(RedDrug));
        Bag.ClearEmpty();
        Assert.False(Bag.items.ContainsKey(RedDrug));
        Assert.True(Bag.items.ContainsKey(Wine));
    }

    [Fact]
    public void DrugsActByTheirType()
    {
        Player p = Kit.Play(1);
        foreach (int id in new[] { RedDrug, Antidote, Wine, Elixir, Food, XianDan })
            Bag.Insert(id, 2, Bag.Resean.返包);
        // OnUse is called on the shared ItemData, and each use takes one from the bag, so the two
        // RedDrugs used below leave 0.
        ItemData Drug(int id) { return ResMgr.QueryItem(id); }
        Player.CurAttr a = p.m_CurAttr;

        // The hero starts 80 below max. The first RedDrug heals 50, to max−30. The second would
        // reach max+20 but stops at max.
        a.curHp = a.maxHp - 80;
        Drug(RedDrug).OnUse(p);
        Assert.Equal(a.maxHp - 30, a.curHp);
        Drug(RedDrug).OnUse(p);
        Assert.Equal(a.maxHp, a.curHp);
        Assert.Equal(0, Bag.ItemCount(RedDrug));

        p.m_Buffer.AddState(ResMgr.QueryBuffer(7), 20);
        Assert.True(p.m_Buffer.ContainSState(SpeState.中毒));
        Drug(Antidote).OnUse(p);
        Assert.False(p.m_Buffer.ContainSState(SpeState.中毒));

        // Wine does nothing at 70 xp, but at 20 xp it adds 40, giving 60.
        Team.Get.xp = 70;
        Drug(Wine).OnUse(p);
        Assert.Equal(70, Team.Get.xp);
        Team.Get.xp = 20;
        Drug(Wine).OnUse(p);
        Assert.Equal(60, Team.Get.xp);

        int s = p.str;
        Drug(Elixir).OnUse(p);
        // Elixir sets a temporary STR of 20% of p.str, truncated. For example, str 37 gives
        // (int)7.4 = 7.
        Assert.Equal((int)(s * 20 / 100f), p.m_TempAttr.str);
        Assert.True(p.m_TempAttr.str > 0);

        // Food heals over time: it has given 20 back after 2.5 s.
        a.curHp = a.maxHp - 100;
        Drug(Food).OnUse(p);
        Program.Wait(2.5f);
        Assert.Equal(a.maxHp - 80, a.curHp);

        int str = a.curStr, maxHp = a.maxHp;
        // XianDan permanently adds 2 STR and 10 max HP, and one of the two is used.
        Drug(XianDan).OnUse(p);
        Assert.Equal(str + 2, a.curStr);
        Assert.Equal(maxHp + 10, a.maxHp);
        Assert.Equal(1, Bag.ItemCount(XianDan));
    }

    [Fact]
    public void EquipAndUnequipRestoreTheAttributesExactly()
    {
        Player p = Kit.Play(1, 2);
        Player you = Hero(2);
        you.m_CurAttr.curLucky += 200;
        foreach (int id in new[] { Sword, Armour, Fabao })
            Bag.Insert(id, 1, Bag.Resean.返包);
        // The snapshot is taken after the luck change but before anything is equipped, so taking
        // off all three items must return every public field to the same value.
        string before = Snap(you.m_CurAttr);
        ActorData.WXAttr wx = you.m_CurAttr.wx;
        int str = you.m_CurAttr.curStr, def = you.m_CurAttr.curDef, maxHp = you.m_CurAttr.maxHp;

        foreach (int id in new[] { Sword, Armour, Fabao })
            you.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(id));
        Assert.Equal(str + 12, you.m_CurAttr.curStr);
        Assert.Equal(def + 8, you.m_CurAttr.curDef);
        Assert.Equal(maxHp + 30, you.m_CurAttr.maxHp);
        // While the items are worn, the wx attribute is 金 and the poison buffer 7 no longer takes
        // hold.
        Assert.Equal(ActorData.WXAttr.金, you.m_CurAttr.wx);
        Assert.Equal(0, Bag.ItemCount(Sword));
        you.m_Buffer.AddState(ResMgr.QueryBuffer(7), 20);
        Assert.False(you.m_Buffer.ContainSState(SpeState.中毒));
        // AddDevelop(55) gives a further 5 STR on top of the sword's 12.
        you.m_Equip.AddDevelop(55);
        Assert.Equal(str + 12 + 5, you.m_CurAttr.curStr);
        // While equipped, a basic attack on p through m_EquipBuff poisons p. After the items come
        // off, the same hit no longer does.
        you.m_EquipBuff.OnHitSomeone(ISkill.SlotType.普攻, p);
        Assert.True(p.m_Buffer.ContainSState(SpeState.中毒));
        p.m_Buffer.Clear();

        foreach (var slot in new[] { ItemEquipData.iSubType.武器, ItemEquipData.iSubType.衣服, ItemEquipData.iSubType.法宝 })
            you.m_Equip.TakeOff(slot);
        Assert.Equal(before, Snap(you.m_CurAttr));
        Assert.Equal(wx, you.m_CurAttr.wx);
        Assert.Equal(1, Bag.ItemCount(Sword));
        you.m_Buffer.AddState(ResMgr.QueryBuffer(7), 20);
        Assert.True(you.m_Buffer.ContainSState(SpeState.中毒));
        you.m_EquipBuff.OnHitSomeone(ISkill.SlotType.普攻, p);
        Assert.False(p.m_Buffer.ContainSState(SpeState.中毒));
    }

    [Fact]
    public void ShortcutSlotsFillOnFirstPickupAndSkillsCutInByTheirSlot()
    {
        Player p = Kit.Play(1);
        // The first pickup fills an empty shortcut slot. Once the 吃药 event is in gevent, picking
        // up a drug no longer fills an empty drugCut.
        Bag.Insert(RedDrug, 1, Bag.Resean.拾取);
        Bag.Insert(Antidote, 1, Bag.Resean.拾取);
        Assert.Equal(ResMgr.QueryItem(RedDrug), p.drugCut);
        Assert.Equal(ResMgr.QueryItem(Antidote), p.jieyaoCut);
        p.drugCut = null;
        ResMgr.gevent.Add((int)FunEvent.吃药);
        Bag.Insert(RedDrug, 1, Bag.Resean.拾取);
        Assert.Null(p.drugCut);

        SkillNode roll = p.m_Skill.roll, sk2 = ResMgr.QuerySkill(103);
        // TakeOut of the 腾挪 slot clears roll but leaves skill1 in place.
        p.m_Skill.TakeOut(ISkill.SlotType.腾挪);
        Assert.Null(p.m_Skill.roll);
        Assert.NotNull(p.m_Skill.skill1);
        // CutIn places each SkillNode by its own m_Type. sk3 is a copy of skill 103 with its type
        // changed to 技能3, so it lands in skill3 rather than skill2.
        p.m_Skill.CutIn(sk2);
        Assert.Equal(sk2, p.m_Skill.skill2);
        p.m_Skill.CutIn(roll);
        Assert.Equal(roll, p.m_Skill.roll);
        SkillNode sk3 = Object.Instantiate(sk2);
        sk3.m_Type = ISkill.SlotType.技能3;
        p.m_Skill.CutIn(sk3);
        Assert.Equal(sk3, p.m_Skill.skill3);
        p.m_Skill.TakeOut(ISkill.SlotType.技能3);
        Assert.Null(p.m_Skill.skill3);
    }
}
