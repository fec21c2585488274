using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill button states. UIF_Skill only acts on a key while the button is interactable.
/// </summary>
public static class ExtMethed
{
    /// <summary>
    /// A sealed hero, or one short of SP/XP, gets a disabled button.
    /// </summary>
    public static void SetState(this ExButton bt, bool bSealed, bool enough)
    {
        bt.button.interactable = !bSealed && enough;
    }

    /// <summary>
    /// cd is the elapsed part of the cooldown (SkillNode.GetCD); the "CD" child is filled with the
    /// part still to wait, and the button is usable once it is 1. NaN (a skill without cooldown)
    /// counts as ready.
    /// </summary>
    public static void SetCD(this ExButton bt, float cd)
    {
        bool ready = !(cd < 1f);
        bt.transform.Find("CD").GetComponent<Image>().fillAmount = ready ? 0f : 1f - cd;
        bt.button.interactable = ready;
    }
}
