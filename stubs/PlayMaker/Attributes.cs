// Stand-in for PlayMaker's action attributes (plain data), UIHint, and BaseLogAction.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// This stub has only four hints. PlayMaker's UIHint has many more, such as Layer and
    /// Description.
    /// </summary>
    public enum UIHint { Variable, Tag, GameObject, Text }

    /// <summary>
    /// This stub's attribute takes only a string. PlayMaker's ActionCategoryAttribute can also take
    /// an ActionCategory value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute { public readonly string category; public ActionCategoryAttribute(string category) { this.category = category; } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute { public readonly UIHint hint; public UIHintAttribute(UIHint hint) { this.hint = hint; } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class CheckForComponentAttribute : Attribute { public readonly System.Type type; public CheckForComponentAttribute(System.Type type) { this.type = type; } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute { public readonly float min, max; public HasFloatSliderAttribute(float min, float max) { this.min = min; this.max = max; } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute { public readonly string section; public ActionSectionAttribute(string section) { this.section = section; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ActionTargetAttribute : Attribute
    {
        public readonly System.Type objectType;
        public readonly string fieldName;
        public readonly bool allowPrefabs;
        public ActionTargetAttribute(System.Type objectType, string fieldName = "", bool allowPrefabs = false)
        {
            this.objectType = objectType;
            this.fieldName = fieldName;
            this.allowPrefabs = allowPrefabs;
        }
    }
}

// PlayMaker's Tooltip lives here, not in HutongGames.PlayMaker, so files importing both that and UnityEngine see one.
namespace HutongGames.PlayMaker.Actions
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute { public readonly string text; public TooltipAttribute(string text) { this.text = text; } }

    public abstract class BaseLogAction : FsmStateAction
    {
        public bool sendToUnityLog;
    }
}
