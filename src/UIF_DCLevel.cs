/*
 * Difficulty selection panel. Each difficulty button fades the panel out, then starts a new game
 * at that DC and loads the scene at build index 1. The return button fades out, destroys the panel
 * and opens the login panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIF_DCLevel : MonoBehaviour
{
	private void Start()
	{
		Transform tr = this.transform;
		tr.Find("ReturnButton").GetComponent<Button>().onClick.AddListener(this.ReturnLogin);
		tr.Find("Easy").GetComponent<Button>().onClick.AddListener(this.Easy);
		tr.Find("Normal").GetComponent<Button>().onClick.AddListener(this.PuTong);
		tr.Find("Hard").GetComponent<Button>().onClick.AddListener(this.Hard);
		tr.Find("Inferno").GetComponent<Button>().onClick.AddListener(this.Inferno);
	}

	public void Show()
	{
		// Each fade adds a fresh UIF_Fade component to the panel.
		this.gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, 0.618f);
	}

	private void ReturnLogin()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.618f, () => {
			// The panel is destroyed before the login panel is created.
			GameObject.Destroy(this.gameObject);
			UIF_Login login = null;
			ResMgr.InitPanel<UIF_Login>(ResPath.UI_PanelPath_Login, ref login);
		});
	}

	private void Easy()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.618f, () => { this.NewGame(DC.Easy); });
	}

	private void PuTong()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.618f, () => { this.NewGame(DC.Normal); ; });
	}

	private void Hard()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.618f, () => { this.NewGame(DC.Hard); ; });
	}

	private void Inferno()
	{
		this.gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.618f, () => { this.NewGame(DC.Inferno); ; });
	}

	private void NewGame(DC dc)
	{
		// OnNewGame is called with the chosen DC before scene 1 is loaded.
		ResMgr.OnNewGame(dc);
		SceneManager.LoadScene(1);
	}
}
