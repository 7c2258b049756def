// Stand-in for PlayMaker's action attributes (ActionCategory, Tooltip, Title, RequiredField, UIHint) (the package is not available here): markers only.
using System;

namespace HutongGames.PlayMaker
{
    public enum UIHint { None, TextArea, Behaviour, Script, Method, Coroutine, Animation, Tag, Layer, Description, Variable, ScriptComponent, Comment, NamedColor, NamedTexture, FsmName, FsmEvent, FsmFloat, FsmInt, FsmBool, FsmString, FsmVector3, FsmGameObject, Animator, AnimatorFloat, AnimatorBool, AnimatorInt, AnimatorTrigger, SortingLayer, TagMenu }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }
        public string Text { get; }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string text) { Text = text; }
        public string Text { get; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RequiredFieldAttribute : Attribute { }
    /// <summary>
    /// PlayMaker's UIHint attribute takes a UIHint value, but this stub has no such constructor and
    /// keeps no hint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
    }
}
