// Stand-in for the NaughtyAttributes inspector plug-in: empty attributes (see README).
using System;

namespace NaughtyAttributes
{
    public enum EButtonEnableMode
    {
        Always,
        Editor,
        Playmode
    }

    public enum EInfoBoxType
    {
        Normal,
        Warning,
        Error
    }

    public enum EColor
    {
        Clear,
        White,
        Black,
        Gray,
        Red,
        Pink,
        Orange,
        Yellow,
        Green,
        Blue,
        Indigo,
        Violet
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ButtonAttribute : Attribute
    {
        /// <summary>
        /// The text and enable mode are dropped, and the attribute may sit on any member any number
        /// of times. The plug-in keeps them in properties and allows one, on methods only.
        /// </summary>
        public ButtonAttribute(string text = null, EButtonEnableMode enabledMode = EButtonEnableMode.Always)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ShowIfAttribute : Attribute
    {
        /// <summary>
        /// The condition is ignored here; the plug-in shows the field only while the named member
        /// is true.
        /// </summary>
        public ShowIfAttribute(string condition)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class HideIfAttribute : Attribute
    {
        public HideIfAttribute(string condition)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ShowAssetPreviewAttribute : Attribute
    {
        public ShowAssetPreviewAttribute(int width = 64, int height = 64)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ShowNativePropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class FoldoutAttribute : Attribute
    {
        public FoldoutAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string text, EInfoBoxType type = EInfoBoxType.Normal)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ShowNonSerializedFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class HorizontalLineAttribute : Attribute
    {
        public HorizontalLineAttribute(float height = 2f, EColor color = EColor.Gray)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string name = "")
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class RequiredAttribute : Attribute
    {
        public RequiredAttribute(string message = null)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public partial class ExpandableAttribute : Attribute
    {
    }
}
