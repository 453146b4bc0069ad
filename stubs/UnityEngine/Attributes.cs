// Stand-in for the Unity engine (UnityEngine): attributes and small enums the scripts use.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum RuntimePlatform { Android }
    public enum SystemLanguage { English, Japanese }
    public enum FilterMode { Bilinear }
    public enum TextureWrapMode { Clamp }
}

namespace UnityEngine.UI { internal static class Namespace { } }
