// Stand-in for the MyBox inspector toolkit: its attributes only mark fields for the editor.
using System;

namespace MyBox
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SeparatorAttribute : Attribute { public SeparatorAttribute() { } public SeparatorAttribute(string title) { } }
}
