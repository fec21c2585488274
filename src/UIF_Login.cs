/*
 * Login screen: on start it plays the login BGM on loop at full volume and calls
 * UI_Cartain.TakeOff. Each button runs its action inside the callback given to UI_Cartain.TakeOn.
 */
using UnityEngine;

public class UIF_Login : MonoBehaviour
{
    void Start()
    {
        ResMgr.soundMgr.bgm.loop = true;
        ResMgr.soundMgr.bgm.clip = ResMgr.bgmData.GetClip(BGMData.ID.登录);
        ResMgr.bgmID = BGMData.ID.登录;
        ResMgr.soundMgr.bgm.volume = 1;
        ResMgr.soundMgr.bgm.Play();

        ResMgr.UI_Cartain.TakeOff(null);
    }

    public void OnButton_NewGame()
    {
        ResMgr.UI_Cartain.TakeOn(() =>
        {
            Destroy(gameObject);

            ResMgr.UI_DCLevel.Show();
        });
    }

    public void OnButton_Load()
    {
        ResMgr.UI_Cartain.TakeOn(() =>
        {
            Destroy(gameObject);

            // The callback passed to Load creates a fresh login panel, because this one has just
            // been destroyed.
            ResMgr.UI_Record.Load(0.6f, () =>
            {
                UIF_Login login = null;
                ResMgr.InitPanel(ResPath.UI_PanelPath_Login, ref login);
            });
        });
    }

    public void OnButton_HeroRecord()
    {

    }

    public void OnButton_Exit()
    {
        ResMgr.UI_Cartain.TakeOn(() =>
        {
            BaseFun.ExitGame();
        });
    }
}
