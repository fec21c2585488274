/*
 * Checks the trade panel, the portal list and the game's small UI components by running frames
 * with Program and sending pointer events with PointerSim. Trade and portal tests start a game
 * with Kit.Play and follow money, bag counts and scene changes. The component tests only boot to
 * the login screen, build objects under UIRoot with Ui, fill prefab fields through Set, and read
 * back vertices, colours, sizes and callbacks. Glyph reduces a text mesh to glyph centres, and the
 * layout and reveal checks compare these with positions worked out from Label's font size of 20.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Type = System.Type;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Kit;

public class TradeTests
{
    // A UI object under UIRoot, as a prefab would hold it, with the given components in order.
    static GameObject Ui(string name, Transform parent, params Type[] comps)
    {
        // The object is created with a RectTransform, so it lays out as UI from the start.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // worldPositionStays false keeps the object's local values instead of converting them
        // under the new parent.
        go.transform.SetParent(parent ? parent : ResMgr.UIRoot, false);
        foreach (Type t in comps) go.AddComponent(t);
        return go;
    }

    // The inspector's part: a serialized field the prefab would fill.
    static void Set(object o, string field, object value)
    {
        // Non-public fields are included because the prefab fills private serialized ones. A wrong
        // name makes GetField return null, and the call then throws.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    static Text Label(string content, params Type[] effects)
    {
        Text t = Ui("Label", null, typeof(Text)).GetComponent<Text>();
        foreach (Type e in effects) t.gameObject.AddComponent(e);
        // The glyph positions asserted below assume this size: glyphs 10 wide, with centres at x
        // 5, 15, 25 and so on.
        t.fontSize = 20;
        t.text = content;
        return t;
    }

    const string Rows = "TradePanel(Clone)/BagPanel/ItemRect/Content";

    [Fact]
    public void BuyingAtTheShopTakesTheMoneyAndFillsTheBag()
    {
        Kit.Play(1);
        Bag bag = Team.Get.bag;
        bag.money = 1000;
        bool closed = false;
        UIF_Trade shop = ResMgr.UI_Trade;
        // At multiplier 0.8 the rows show 240 and 40, which fits base prices of 300 and 50; the
        // pawnshop test sells the same drug at 25, half of 50.
        shop.Show(TradeType.药铺, new List<int> { RedDrug, Sword }, 0.8f, () => closed = true);
        Program.Run(1);
        Assert.Equal("药铺", Txt("Title/Text", shop));
        Assert.Equal("1000", Txt("Money/Text", shop));
        // The shop's items by sort order at the discounted price; the first is picked, and the
        // hero shows the change wearing it would make.
        Transform rows = shop.transform.Find("BagPanel/ItemRect/Content");
        Assert.Equal("青锋剑", Txt("Item (0)/Button/Name", rows));
        Assert.Equal("㉤ 240", Txt("Item (0)/Button/Price", rows));
        Assert.Equal("金创药", Txt("Item (1)/Button/Name", rows));
        Assert.Equal("㉤ 40", Txt("Item (1)/Button/Price", rows));
        Assert.Contains("一柄寻常的青钢剑", Txt("BagPanel/Info/Text", shop));
        Assert.False(shop.transform.Find("BagPanel/PageBts/Page0").GetComponent<Button>().interactable);
        Assert.Equal(ResMgr.curCtrlPlayer.data.Name, Txt("RoleRect/Content/Role (0)/Name", shop));
        // Wearing the sword would add 12 strength, shown in lime as a gain.
        Assert.Equal("<color=lime>+12</color>", Txt("RoleRect/Content/Role (0)/STR/Change", shop));

        PointerSim.Click(shop.transform.Find("BagPanel/PriceMultiplier/x5").gameObject);
        // With x5 chosen the entry reads "购买x5". It costs 5 × 40 = 200, so 1000 becomes 800.
        Pick(Rows, "金创药", "购买x5");
        Assert.Equal(5, bag.ItemCount(RedDrug));
        Assert.Equal(800, bag.money);
        Assert.Equal("800", Txt("Money/Text", shop));
        Assert.Equal("5", Txt("Item (1)/Button/Num", rows));
        UIF_MoneyRoll roll = ResMgr.UI_MoneyRoll;
        Assert.Equal("-200", Txt("Delta", roll));
        // Once its time has passed, the roll shows the final sum and hides.
        Program.Wait(2.5f);
        Assert.Equal("800", Txt("Text", roll));
        Assert.False(roll.gameObject.activeSelf);

        // Equipment is bought one at a time.
        Pick(Rows, "青锋剑", "购买x1");
        Assert.Equal(1, bag.ItemCount(Sword));
        Assert.Equal(560, bag.money);
        Program.Key("Escape");
        // Escape ran the close callback given to Show and destroyed the panel.
        Assert.True(closed);
        Assert.False(shop);
    }

    [Fact]
    public void SellingAtThePawnshopPaysHalfThePriceUpToWhatTheBagHolds()
    {
        Kit.Play(1);
        Bag bag = Team.Get.bag;
        bag.money = 100;
        // Two kinds of item in the bag give the sale list two rows.
        bag.Add(ResMgr.QueryItem(RedDrug), 3, Bag.Resean.返包);
        bag.Add(ResMgr.QueryItem(Herb), 1, Bag.Resean.返包);
        UIF_Trade shop = ResMgr.UI_Trade;
        // A Sale list takes its rows from the bag, so no item list is passed, and multiplier 1
        // leaves the half price as it is.
        shop.Show(TradeType.Sale, null, 1, null);
        Program.Run(1);
        Assert.Equal("当铺", Txt("Title/Text", shop));
        Transform rows = shop.transform.Find("BagPanel/ItemRect/Content");
        Assert.Equal(2, rows.childCount);
        Assert.Equal("㉤ 25", Txt("Item (0)/Button/Price", rows));
        Pick(Rows, "金创药", "出售x1");
        Assert.Equal(125, bag.money);
        Assert.Equal("+25", Txt("Delta", ResMgr.UI_MoneyRoll));
        // x10 is chosen but only two drugs are left, so the entry offers x2. It pays 2 × 25 = 50,
        // giving 175.
        PointerSim.Click(shop.transform.Find("BagPanel/PriceMultiplier/x10").gameObject);
        Pick(Rows, "金创药", "出售x2");
        Assert.Equal(175, bag.money);
        Assert.Equal("0", Txt("Item (0)/Button/Num", rows));
        // The herb pays 5, so 175 becomes 180.
        Pick(Rows, "止血草", "出售x1");
        Assert.Equal(180, bag.money);
        // Nothing left to sell: the row greys and opens no menu; closing drops the empty entry.
        Program.Run(1);
        Assert.Equal(Color.gray, rows.Find("Item (0)/Button/Name").GetComponent<Text>().color);
        PointerSim.Click(rows.Find("Item (0)/Button").gameObject);
        Program.Run(1);
        Assert.Null(Kit.UI("MenuBox(Clone)"));
        Program.Key("Escape");
        Assert.False(bag.items.ContainsKey(RedDrug));
    }

    [Fact]
    public void PortalListJumpsToTheRegisteredSceneAndPlacesTheHeroAndCamera()
    {
        Player hero = Kit.Play(1);
        // The level: a portal stone with its place name, the arrival points, and its FSM registering
        // the portal and then opening the portal list.
        GameObject level = new GameObject("Town");
        level.AddComponent<SP_SceneName>().m_Location = "青石镇";
        GameObject rolePos = new GameObject("RolePos"), camPos = new GameObject("CamPos");
        rolePos.transform.SetParent(level.transform);
        camPos.transform.SetParent(level.transform);
        // RPG_RegPortal registers the place with its arrival points and event 7, then
        // RPG_CreatePanel opens the list. Two frames let the FSM enter Run.
        Fsm(level, S("Run", "", new RPG_RegPortal { rolePos = Go(rolePos), camPos = Go(camPos), eventID = new FsmInt { Value = 7 } },
            new RPG_CreatePanel { prefab = Go(Resources.Load<GameObject>("Panels/PortalPanel")) }));
        Program.Run(2);
        Transform row = Kit.UI("PortalPanel(Clone)/ItemRect/Item (0)").transform;
        Assert.Equal("青石镇", Txt("Name", row));
        Assert.False(Kit.UI("PortalPanel(Clone)/ItemRect/Invalid").activeSelf);
        // The player has no control while the portal list is open.
        Assert.False(ResMgr.manulCtrl);

        // The reloaded level holds the same points, here somewhere else.
        SceneManager.sceneLoaded += (s, m) =>
        {
            // This runs for the scene the jump loads and rebuilds "Town" there with its points
            // moved. The asserts below therefore show that the hero and camera take the new
            // level's points, not the old ones.
            GameObject l = new GameObject("Town");
            new GameObject("RolePos").transform.SetParent(l.transform);
            new GameObject("CamPos").transform.SetParent(l.transform);
            l.transform.Find("RolePos").position = new Vector3(30, 0, 40);
            l.transform.Find("CamPos").position = new Vector3(30, 8, 30);
        };
        PointerSim.Click(row.gameObject);
        Program.Wait(1);
        Assert.Equal("demo", SceneManager.GetActiveScene().name);
        Assert.False(level);
        Assert.True(ResMgr.UI_Cartain.gameObject.activeSelf);
        Assert.Equal(new Vector3(30, 0, 40), hero.transform.position);
        Assert.Equal(new Vector3(30, 8, 30), ResMgr.curCam.transform.position);
        Assert.True(ResMgr.manulCtrl);
        Assert.Empty(ResMgr.escStack);
    }

    /// <summary>
    /// These text meshes hold six vertices per glyph. Entries i×6 and i×6+2 are opposite corners,
    /// so their midpoint is the centre of glyph i.
    /// </summary>
    static Vector3 Glyph(List<UIVertex> mesh, int i) { return Vector3.Lerp(mesh[i * 6].position, mesh[i * 6 + 2].position, 0.5f); }

    [Fact]
    public void RevealEffectsDrawTheGlyphsReachedSoFarThenTheWholeText()
    {
        Kit.ToLogin();
        Text typer = Label("", typeof(TextTypeWritter)), roll = Label("", typeof(TextOverlayRollOut)), spread = Label("", typeof(TextOverlaySpread));
        foreach (Text t in new[] { typer, roll, spread }) t.GetComponent<TextEffectBase>().Show("ABCDEFGHIJ", 0, 1);
        // 16 of 30 frames into the reveal: the writer and the roll-out draw six glyphs, the sixth still
        // faint and, in the roll-out, turning.
        Program.Run(17);
        // 36 vertices are six glyphs of six vertices each.
        Assert.Equal(36, typer.mesh.Count);
        Assert.True(typer.mesh[35].color.a < 255 && typer.mesh[0].color.a == 255);
        Assert.Equal(36, roll.mesh.Count);
        // Vertex 30 starts glyph 5 and vertex 24 starts glyph 4. Glyph 4 has settled at its corner
        // (40, 0), while glyph 5 is still off its place at (50, 0).
        Assert.NotEqual(new Vector3(50, 0), roll.mesh[30].position);
        Assert.Equal(new Vector3(40, 0), roll.mesh[24].position);
        // The spread draws all ten, those after the current glyph stacked on it.
        Assert.Equal(60, spread.mesh.Count);
        Assert.Equal(Glyph(spread.mesh, 5).x, Glyph(spread.mesh, 9).x, 3);
        // Once the effect is over, every text shows all ten glyphs fully opaque. Glyph 9's centre
        // is 9 × 10 + 5 = 95.
        Program.Wait(0.6f);
        foreach (Text t in new[] { typer, roll, spread })
        {
            Assert.Equal("ABCDEFGHIJ", t.text);
            Assert.Equal(60, t.mesh.Count);
            Assert.Equal(95, Glyph(t.mesh, 9).x, 3);
            Assert.Equal(255, t.mesh[59].color.a);
        }
    }

    [Fact]
    public void LayoutEffectsSetTheGlyphsInAColumnOnACircleMirroredOrSpaced()
    {
        Kit.ToLogin();
        // Glyphs of "ABCD" at size 20: centres at x 5, 15, 25, 35 on y -10.
        List<UIVertex> column = Label("ABCD", typeof(VerticalText)).mesh;
        // The column swaps the row's axes: x centres 5 and 35 become y −5 and −35, and the row's y
        // of −10 becomes x −10.
        Assert.Equal(new Vector3(-10, -5), Glyph(column, 0));
        Assert.Equal(new Vector3(-10, -35), Glyph(column, 3));

        Text circle = Label("ABCD", typeof(CircleText));
        circle.GetComponent<CircleText>().radius = 50;
        // The centres of glyphs 0 and 3 lie on radius 50, with glyph 0 up and to the left and
        // glyph 3 to the right.
        foreach (int i in new[] { 0, 3 }) Assert.Equal(50, Glyph(circle.mesh, i).magnitude, 3);
        Assert.True(Glyph(circle.mesh, 0).x < 0 && Glyph(circle.mesh, 3).x > 0 && Glyph(circle.mesh, 0).y > 40);

        Text mirror = Label("AB", typeof(MirrorText));
        mirror.GetComponent<MirrorText>().distance = 5;
        // 24 vertices: the two glyphs plus a mirrored copy of each.
        Assert.Equal(24, mirror.mesh.Count);
        // Reflected below the text, 5 under it, fading out downwards.
        Assert.Equal(new Vector3(5, -35), Glyph(mirror.mesh, 2));
        // Within the copy at x 5, vertex 12 is transparent while the opposite corner, vertex 14,
        // is opaque: that is the fade.
        Assert.Equal(0, mirror.mesh[12].color.a);
        Assert.Equal(255, mirror.mesh[14].color.a);

        Text spaced = Label("ABCD", typeof(TextSpacing));
        spaced.GetComponent<TextSpacing>()._textSpacing = 4;
        // Spacing 4 leaves glyph 0 in place and moves glyph 3 by 3 × 4, so 35 + 12 = 47.
        Assert.Equal(new Vector3(5, -10), Glyph(spaced.mesh, 0));
        Assert.Equal(new Vector3(47, -10), Glyph(spaced.mesh, 3));
    }

    [Fact]
    public void SizeFitterFollowsItsTextUpToTheWidthLimit()
    {
        Kit.ToLogin();
        Text t = Ui("Tip", null, typeof(Text), typeof(ContentSizeFitterW)).GetComponent<Text>();
        ContentSizeFitterW fitter = t.GetComponent<ContentSizeFitterW>();
        fitter.horizontalFit = fitter.verticalFit = ContentSizeFitterW.FitMode.PreferredSize;
        fitter.limitWidth = 100;
        t.text = "abcd";
        Program.Run(1);
        // "abcd" stays under the limit at its preferred 28 × 14.
        Assert.Equal(new Vector2(28, 14), t.rectTransform.sizeDelta);
        t.text = "a long line of text\nand a second";
        Program.Run(1);
        // The longer text is held to the 100 width limit, and 28 is two lines of 14.
        Assert.Equal(new Vector2(100, 28), t.rectTransform.sizeDelta);
    }

    [Fact]
    public void ButtonsOutlineOnHoverClickOnAReleaseOverThemAndGreyTheirLabel()
    {
        Kit.ToLogin();
        GameObject go = Ui("Item", null, typeof(Image), typeof(Outline), typeof(Button));
        Button bt = go.GetComponent<Button>();
        Text label = Ui("Text", go.transform, typeof(Text), typeof(ButtonText)).GetComponent<Text>();
        label.GetComponent<ButtonText>().disableColor = Color.gray;
        // MenuItemBtn wraps the button and reports clicks through onClicked.
        MenuItemBtn item = MenuItemBtn.Get(bt);
        int clicks = 0;
        item.onClicked = g => clicks++;
        // Hover turns the outline on. Pressing, leaving and releasing off the button gives no
        // click and drops the outline.
        PointerSim.Enter(go);
        Assert.True(go.GetComponent<Outline>().enabled);
        PointerSim.Down(go);
        PointerSim.Exit(go);
        PointerSim.Up(go);
        Assert.Equal(0, clicks);
        Assert.False(go.GetComponent<Outline>().enabled);
        PointerSim.Down(go);
        PointerSim.Up(go);
        Assert.Equal(1, clicks);
        Program.Run(1);
        // ButtonText sets the label colour on the next frame: white when interactable,
        // disableColor when not.
        Assert.Equal(Color.white, label.color);
        bt.interactable = false;
        Program.Run(1);
        Assert.Equal(Color.gray, label.color);
        PointerSim.Enter(go);
        PointerSim.Down(go);
        PointerSim.Up(go);
        Assert.Equal(1, clicks);
        Assert.False(go.GetComponent<Outline>().enabled);
    }

    [Fact]
    public void BarsShowTheirValueTextAndColourBand()
    {
        Kit.ToLogin();
        Slider exp = Ui("ExpBar", null, typeof(Slider)).GetComponent<Slider>();
        Text expText = Ui("Text", exp.transform, typeof(Text)).GetComponent<Text>();
        // 30 of 120 fills a quarter of the bar.
        ProgressBar.Get(exp).SetData(30, 120);
        Assert.Equal(0.25f, exp.value);
        Assert.Equal("<color=cyan>经验</color>：30/120", expText.text);

        GameObject ring = Ui("Ring", null);
        Image fill = Ui("Slider", ring.transform, typeof(Image)).GetComponent<Image>();
        // The ring draws 3 of 4 on its child "Slider" image, and a zero maximum hides the ring.
        RingBar.Get(ring.transform).SetData(3, 4);
        Assert.Equal(0.75f, fill.fillAmount);
        RingBar.Get(ring.transform).SetData(0, 0);
        Assert.False(ring.activeSelf);

        GameObject hp = Ui("HpBar", null);
        Image hpFill = Ui("Fill", hp.transform, typeof(Image)).GetComponent<Image>();
        Slider s = hp.AddComponent<Slider>();
        s.fillRect = hpFill.rectTransform;
        ColorBar bar = hp.AddComponent<ColorBar>();
        // Bands are ordered by lower bound, highest first, so 0.8 falls in band 0 (from 0.5) and
        // 0.3 in band 1 (from 0.2).
        Set(bar, "m_Items", new[] {
            new ColorBar.Node { lowBound = 0.5f, color = Color.green },
            new ColorBar.Node { lowBound = 0.2f, blinkRange = 0.05f, color = Color.yellow },
            new ColorBar.Node { lowBound = 0, blinkRange = 0.05f, color = Color.red } });
        bar.value = 0.8f;
        Program.Run(1);
        Assert.Equal(Color.green, hpFill.color);
        Assert.Equal(0, bar.level);
        bar.value = 0.3f;
        Program.Run(1);
        Assert.Equal(Color.yellow, hpFill.color);
        Assert.Equal(1, bar.level);
        // Just above a band's lower edge the bar blinks, until it leaves the blink range.
        bar.value = 0.01f;
        List<bool> shown = new List<bool>();
        // 0.01 is within red's blink range of 0.05 above 0, so over twelve frames the fill is both
        // shown and hidden.
        for (int i = 0; i < 12; i++) { Program.Run(1); shown.Add(hpFill.enabled); }
        Assert.Equal(Color.red, hpFill.color);
        Assert.Contains(false, shown);
        Assert.Contains(true, shown);
        // 0.1 is beyond 0 + 0.05, so the fill stays on.
        bar.value = 0.1f;
        Program.Run(1);
        Assert.True(hpFill.enabled);
    }

    [Fact]
    public void TimeScaleStartsPausedAndCommaOrPeriodHalveOrDoubleItWhileFadesRunInRealTime()
    {
        Kit.ToLogin();
        new GameObject("Debug").AddComponent<TimeScale>();
        Program.Run(1);
        Assert.Equal(0, Time.timeScale);
        // From 0, Period gives 0.001 instead of doubling 0. Two more presses give 0.002 and 0.004,
        // and Comma halves that back to 0.002.
        Program.Key("Period");
        Assert.Equal(0.001f, Time.timeScale);
        Program.Key("Period");
        Program.Key("Period");
        Assert.Equal(0.004f, Time.timeScale, 5);
        Program.Key("Comma");
        Assert.Equal(0.002f, Time.timeScale, 5);

        GameObject panel = Ui("Panel", null, typeof(Image));
        bool done = false;
        // With time almost stopped, the fade still reaches half alpha in 0.5 seconds and ends by
        // 1.1, so it runs on unscaled time.
        panel.AddComponent<UIF_Fade>().FadeOut(Color.white, 1, () => done = true);
        Program.Wait(0.5f);
        Assert.InRange(panel.GetComponent<CanvasRenderer>().GetAlpha(), 0.4f, 0.6f);
        Program.Wait(0.6f);
        Assert.True(done);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void FlyEffectLeavesAlongItsLaunchThenLandsOnTheTargetAndCallsBack()
    {
        Kit.ToLogin();
        GameObject orb = Ui("SP", null, typeof(UIFlyEffect));
        Vector3 landed = Vector3.zero;
        // The launch direction is left. It lands at (3, 2, 5): x and y of the third argument with
        // the second argument's z of 5, not 9.
        orb.GetComponent<UIFlyEffect>().Init(Vector3.left, new Vector3(0, 0, 5), new Vector3(3, 2, 9), () => landed = orb.transform.position);
        Program.Run(3);
        Assert.True(orb.transform.position.x < 0);
        Program.Wait(4);
        Assert.Equal(new Vector3(3, 2, 5), landed);
        // The effect destroys itself once it has landed and called back.
        Assert.False(orb);
    }

    [Fact]
    public void BillboardFacesTheWayTheCameraLooksAndTheXPEyeTakesItsTexture()
    {
        Kit.ToLogin();
        Camera.main.transform.rotation = Quaternion.Euler(20, 70, 0);
        GameObject card = new GameObject("Card");
        card.AddComponent<Billboard2>();
        card.AddComponent<MeshRenderer>();
        Program.Run(2);
        // After two frames the card faces within 0.1 degrees of the camera's forward.
        Assert.True(Vector3.Angle(Camera.main.transform.forward, card.transform.forward) < 0.1f);

        Texture2D eye = new Texture2D(2, 2);
        card.AddComponent<ReplaceTexture>().SetMainTex(eye);
        // A null texture is ignored, so the earlier one stays on the material.
        card.GetComponent<ReplaceTexture>().SetMainTex(null);
        Assert.Same(eye, card.GetComponent<MeshRenderer>().material.mainTexture);
    }

    [Fact]
    public void DebugTestButtonOpensAMenuBoxWhoseRowsLogTheirName()
    {
        Kit.ToLogin();
        new GameObject("Debug").AddComponent<global::Test>();
        // A press and a release on separate frames at this screen point hit the component's test
        // button.
        Input.mousePosition = new Vector3(1100, 690);
        Input.SetMouseButton(0, true);
        Program.Run(1);
        Input.SetMouseButton(0, false);
        Program.Run(1);
        Transform frame = Kit.UI("MenuBox(Clone)/Frame").transform;
        Assert.Equal(6, frame.childCount);
        Assert.Equal("游光", Txt("Text", frame.GetChild(1)));
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Console output is captured to read what the row logs, and finally restores the old
        // writer even if the click throws.
        try { PointerSim.Click(frame.GetChild(1).gameObject); Program.Run(1); }
        finally { Console.SetOut(console); }
        Assert.Contains("游光", log.ToString());
        // Only the clicked row's name is logged, and the menu closes afterwards.
        Assert.DoesNotContain("李朔", log.ToString());
        Assert.Null(Kit.UI("MenuBox(Clone)"));
    }
}
