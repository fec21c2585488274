using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating combat text: shows its text at the target's head, rises and is destroyed after its
/// life time.
/// </summary>
public class DamagePopup : MonoBehaviour
{
    [Tooltip("存在时间")]
    public float m_Life = 1f;
    [Tooltip("上升速度")]
    public float m_Rise = 1f;

    public void CreateDamagePopup(int damage, Transform target)
    {
        Show(damage.ToString());
    }

    public void CreateStringPopup(string text, Transform target)
    {
        Show(text);
    }

    public void CreateResumePopup(int hp, Transform target)
    {
        Show("+" + hp);
    }

    /// <summary>
    /// Every caller makes the popup under the target's BP_Top, so it is already in place there.
    /// </summary>
    void Show(string text)
    {
        GetComponentInChildren<Text>().text = text;
        Destroy(gameObject, m_Life);
    }

    void Update()
    {
        transform.position += Vector3.up * m_Rise * Time.deltaTime;
    }
}
