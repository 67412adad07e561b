// Stand-in for Sirenix.OdinInspector attributes (Odin Inspector): inspector decoration only, kept for reflection (the host presses [Button] methods).
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Odin's ButtonSizes also has Medium, Large and Gigantic, but only Small exists here.
    /// </summary>
    public enum ButtonSizes { Small = 0 }

    /// <summary>
    /// Odin has more modes than these two, such as GUIAndHeader and the preview modes, but only
    /// GUIOnly and FullEditor exist here.
    /// </summary>
    public enum InlineEditorModes { GUIOnly, FullEditor }

    /// <summary>
    /// Odin also offers Left and Right alignment, but only Center exists here.
    /// </summary>
    public enum ObjectFieldAlignment { Center }

    public class AssetListAttribute : Attribute
    {
        public string Path;
    }

    // Marks a method the inspector shows as a button.
    public class ButtonAttribute : Attribute
    {
        public ButtonSizes Size;

        public ButtonAttribute() { }

        public ButtonAttribute(ButtonSizes size)
        {
            Size = size;
        }
    }

    public class DisableIfAttribute : Attribute
    {
        public string MemberName;
        public DisableIfAttribute(string memberName) { MemberName = memberName; }
    }

    public class EnableIfAttribute : Attribute
    {
        public string MemberName;
        public EnableIfAttribute(string memberName) { MemberName = memberName; }
    }

    public class EnumToggleButtonsAttribute : Attribute { }

    public class FolderPathAttribute : Attribute
    {
        public string ParentFolder;
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;
        public float Order;
        public FoldoutGroupAttribute(string groupName, float order = 0) { GroupName = groupName; Order = order; }
    }

    public class HideIfAttribute : Attribute
    {
        public string MemberName;
        public bool Animate;
        public HideIfAttribute(string memberName, bool animate = true) { MemberName = memberName; Animate = animate; }
    }

    public class HideLabelAttribute : Attribute { }

    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes InlineEditorMode;
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIOnly) { InlineEditorMode = inlineEditorMode; }
    }

    public class OnValueChangedAttribute : Attribute
    {
        public string MethodName;
        public bool IncludeChildren;
        public OnValueChangedAttribute(string methodName, bool includeChildren = false) { MethodName = methodName; IncludeChildren = includeChildren; }
    }

    public class PreviewFieldAttribute : Attribute
    {
        public float Height;
        public ObjectFieldAlignment Alignment;
        public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment) { Height = height; Alignment = alignment; }
    }

    public class ReadOnlyAttribute : Attribute { }

    public class ShowIfAttribute : Attribute
    {
        public string MemberName;
        public object Value;
        public bool Animate;
        public ShowIfAttribute(string memberName, bool animate = true) { MemberName = memberName; Animate = animate; }
        public ShowIfAttribute(string memberName, object optionalValue, bool animate = true) { MemberName = memberName; Value = optionalValue; Animate = animate; }
    }

    public class ShowInInspectorAttribute : Attribute { }

    public class TabGroupAttribute : Attribute
    {
        public string TabName;
        public bool UseFixedHeight;
        public float Order;
        public TabGroupAttribute(string tab, bool useFixedHeight = false, float order = 0) { TabName = tab; UseFixedHeight = useFixedHeight; Order = order; }
    }

    public class TableColumnWidthAttribute : Attribute
    {
        public int Width;
        public bool Resizable;
        public TableColumnWidthAttribute(int width, bool resizable = true) { Width = width; Resizable = resizable; }
    }

    public class TableListAttribute : Attribute { }

    public class TableMatrixAttribute : Attribute
    {
        public bool SquareCells;
    }

    public class ValueDropdownAttribute : Attribute
    {
        public string MemberName;
        public ValueDropdownAttribute(string memberName) { MemberName = memberName; }
    }
}
