/*
 * Animates a money change. Roll brings the panel forward, fades it in, shows the signed delta with
 * an increase or decrease animation, and starts RollMoney. RollMoney counts the number from the
 * old to the new value over 1.2 s, pauses, and then fades out and deactivates the panel. Calling
 * Roll mid-animation stops the running coroutine and removes leftover fades, so the new roll
 * starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIF_MoneyRoll : MonoBehaviour
{
    Text _deltaText;
    Text _moneyText;
    Animator _ani;

    void Awake()
    {
        Transform root = transform;
        _deltaText = root.Find("Delta").GetComponent<Text>();
        _moneyText = root.Find("Text").GetComponent<Text>();
        _ani = root.GetComponent<Animator>();
    }

    public void Roll(int oriValue, int delta)
    {
        transform.SetAsLastSibling();   // 作为最靠前的子节点之一
        StopAllCoroutines();

        // destroy fade components
        UIF_Fade[] fs = gameObject.GetComponents<UIF_Fade>();
        // Old fade components are removed so a fade from an earlier roll does not run against the
        // new fade-in.
        foreach (UIF_Fade f in fs) GameObject.Destroy(f);

        gameObject.SetActive(true);
        gameObject.AddComponent<UIF_Fade>().FadeIn(Const.WhiteHya, 0.12f);
        // A zero delta takes the else branch: it shows "0" and plays MoneyDecreased.
        if (delta > 0)
        {
            _deltaText.text = string.Format("+{0}", delta);
            // Layer -1 with normalized time 0 restarts the clip from its start, even if it is
            // already playing.
            _ani.Play("MoneyIncreased", -1, 0);
        }
        else
        {
            _deltaText.text = string.Format("{0}", delta);
            _ani.Play("MoneyDecreased", -1, 0);
        }
        StartCoroutine(RollMoney(oriValue, delta));
    }

    /// <summary>
    /// Counting waits the same 0.12 s used by the fade-in in Roll.
    /// </summary>
    const float __fadeInDur = 0.12f;
    const float __fadeOutDur = 0.12f;
    const float __rollDur = 1.2f;

    IEnumerator RollMoney(int oriValue, int money)
    {
        _moneyText.text = oriValue.ToString();
        yield return new WaitForSeconds(__fadeInDur);
        int newValue = oriValue + money;
        float dur = 0;
        while (dur < __rollDur)
        {
            // Going from 100 to 160, at dur 0.6 s the value shows 130. The int cast truncates, and
            // the line after the loop sets the exact final value.
            _moneyText.text = ((int)Mathf.Lerp(oriValue, newValue, dur / __rollDur)).ToString();
            yield return null;
            dur += Time.deltaTime;
        }
        _moneyText.text = newValue.ToString();
        yield return new WaitForSeconds(__fadeOutDur);

        gameObject.AddComponent<UIF_Fade>().FadeOut(Color.white, 0.6f, () =>
        {
            gameObject.SetActive(false);
        });
    }
}
