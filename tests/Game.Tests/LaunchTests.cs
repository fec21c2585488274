/*
 * Drives the game from boot through the login screen the way a player would. Kit.Boot or
 * Kit.ToLogin gives each test its starting point, Program advances time and sends clicks and key
 * presses, and the assertions then read scene objects, ResMgr state and the music source. Each
 * Program.Wait is set just past the moment the test expects a panel to change, so the assertions
 * on either side of it show both the before and the after.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void SplashThenLoginWithMusicAndTheCurtainLifted()
    {
        Kit.Boot();
        GameObject launch = GameObject.Find("Launch(Clone)");
        // The Company child is visible at boot. The first 3.1 s wait hides it, and the second
        // removes the whole Launch clone.
        Assert.True(launch.transform.Find("Company").gameObject.activeSelf);
        Program.Wait(3.1f);
        Assert.False(launch.transform.Find("Company").gameObject.activeSelf);
        Program.Wait(3.1f);
        // Assert.False on a GameObject goes through Unity's bool conversion, which is false once
        // the object is destroyed. This checks that the clone was destroyed, not that the variable
        // is null.
        Assert.False(launch);
        Program.Wait(1);
        Assert.NotNull(Kit.UI("LoginPanel(Clone)"));
        AudioSource bgm = ResMgr.soundMgr.bgm;
        Assert.True(bgm.isPlaying && bgm.loop);
        // The music must be playing on loop with the clip that BGMData maps to the 登录 id, and the
        // curtain must be inactive again by the time the login panel is up.
        Assert.Equal(ResMgr.bgmData.GetClip(BGMData.ID.登录), bgm.clip);
        Assert.False(ResMgr.UI_Cartain.gameObject.activeSelf);
    }

    [Fact]
    public void NewGameChoosesADifficultyAndLoadsTheLevel()
    {
        Kit.ToLogin();
        // A global event, skill points and a kill count are seeded before New Game so that the
        // asserts after loading can show that starting a new game clears them back to empty and
        // zero.
        ResMgr.gevent.Add(5);
        Team.Get.sp = 40;
        Team.Get.m_KillCount = 3;
        Program.Click("LoginPanel/NewGame");
        Program.Wait(1);
        Assert.True(ResMgr.UI_Cartain.gameObject.activeSelf);
        Assert.Null(Kit.UI("LoginPanel(Clone)"));
        Program.Click("DCLevelPanel/Hard");
        Program.Wait(1);
        // Choosing Hard loads the "demo" scene, stores DC.Hard and stops the music.
        Assert.Equal("demo", SceneManager.GetActiveScene().name);
        Assert.Equal(DC.Hard, ResMgr.difficulty);
        Assert.Empty(ResMgr.gevent);
        Assert.Equal(0, Team.Get.sp);
        Assert.Equal(0, Team.Get.m_KillCount);
        Assert.False(ResMgr.soundMgr.bgm.isPlaying);
    }

    [Fact]
    public void ReturnFromTheDifficultyPanelBringsBackTheLogin()
    {
        Kit.ToLogin();
        Program.Click("LoginPanel/NewGame");
        Program.Wait(1);
        Program.Click("DCLevelPanel/ReturnButton");
        Program.Wait(1);
        Assert.NotNull(Kit.UI("LoginPanel(Clone)"));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadOpensTheRecordPanelAndClosingItReturnsToLogin()
    {
        Kit.ToLogin();
        Program.Click("LoginPanel/Load");
        Program.Wait(1.5f);
        Assert.NotNull(Kit.UI("RecordPanel(Clone)"));
        Assert.Null(Kit.UI("LoginPanel(Clone)"));
        Program.Click("RecordPanel/CloseButton");
        Program.Wait(1);
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
        Assert.NotNull(Kit.UI("LoginPanel(Clone)"));
    }

    [Fact]
    public void ExitCoversTheScreenAndEndsTheProgram()
    {
        Kit.ToLogin();
        Program.Click("LoginPanel/Exit");
        // The quit request is not raised on the click itself, only after a second, so leaving
        // waits behind the cover.
        Assert.False(Application.quitRequested);
        Program.Wait(1);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DieAndFinalPanelsWaitThenReturnToLoginWithoutASecondInit()
    {
        Kit.ToLogin();
        // The item config reference is kept so that Assert.Same can later show that loading Login
        // again did not rebuild it.
        CfgMgr items = ResMgr.itemMgr;
        UIF_Die die = null;
        ResMgr.InitPanel(ResPath.UI_PanelPath_Die, ref die);
        // A key press right after the die panel opens leaves both the panel and the scene in
        // place. Only the mouse press after the 2.5 s wait takes the game back.
        Program.Key("K");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.True(die);
        Program.Wait(2.5f);
        // The button is held across one Run and released across another, so both the press and the
        // release are seen.
        Input.SetMouseButton(0, true);
        Program.Run(2);
        Input.SetMouseButton(0, false);
        Program.Run(2);
        // "Login" loaded again: the splash is back and the game data was not loaded twice.
        Assert.False(die);
        Assert.True(GameObject.Find("Launch(Clone)"));
        Assert.Same(items, ResMgr.itemMgr);

        UIF_Final final = null;
        // The final panel is loaded from a full asset path under Application.dataPath, and after
        // 2.5 s a Space press removes it.
        ResMgr.InitPanel(Application.dataPath + "/Resources/Panels/FinalPanel.prefab", ref final);
        Program.Wait(2.5f);
        Program.Key("Space");
        Program.Run(1);
        Assert.False(final);
    }
}
