// Stand-in for the control suite's common namespaces Infragistics.Win and Infragistics.Shared:
// shared enums, appearances (stored and read by the controls when they paint), value lists and
// UI elements. Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Shared
{
    public class PropChangeInfo
    {
        public PropChangeInfo(object source, object propId) { Source = source; PropId = propId; }
        public object Source { get; }
        public object PropId { get; }
    }
    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);
}

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised, Rounded1, Rounded4, WindowsVista }
    public enum Alpha { Default, UseAlphaLevel, Opaque, Transparent }
    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisWordWithLineLimit }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand }
    public enum TextPlacement { Default, LeftOfImage, RightOfImage, BelowImage }
    public enum UIElementButtonStyle { Default, Flat, FlatBorderless, Button3D }
    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2007 }
    public enum ToolTipDisplayStyle { Default, Standard, Office2007 }
    public enum ToolTipBorderStyle { Default, None, Solid }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnCellActivate, OnRowActivate }
    public enum ValueListDisplayStyle { Default, DisplayText, DataValue, Picture, DisplayTextAndPicture, DataValueAndPicture }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public string Name { get; set; }
        /// <summary>The font that the base font gets with these settings.</summary>
        public Font Apply(Font f)
        {
            if (f == null) return null;
            FontStyle s = f.Style;
            s = Flag(s, FontStyle.Bold, Bold); s = Flag(s, FontStyle.Italic, Italic); s = Flag(s, FontStyle.Underline, Underline);
            return s == f.Style && Name == null ? f : new Font(Name ?? f.FontFamily.Name, f.Size, s);
        }
        static FontStyle Flag(FontStyle s, FontStyle f, DefaultableBoolean b) =>
            b == DefaultableBoolean.True ? s | f : b == DefaultableBoolean.False ? s & ~f : s;
    }

    /// <summary>Visual settings; the controls read them when they lay out or paint.</summary>
    public class AppearanceBase
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color ForeColorDisabled { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public Color BorderColor2 { get; set; } = Color.Empty;
        public Color BorderColor3DBase { get; set; } = Color.Empty;
        public Alpha BorderAlpha { get; set; }
        public Alpha ForegroundAlpha { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public short AlphaLevel { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public FontData FontData { get; } = new FontData();
        public TextTrimming TextTrimming { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public Cursor Cursor { get; set; }
        public string ForceApplyResources { get; set; }
        public void ResetForeColor() => ForeColor = Color.Empty;
        public void ResetBackColor() => BackColor = Color.Empty;
        public void ResetAlphaLevel() => AlphaLevel = 0;
        public void ResetForegroundAlpha() => ForegroundAlpha = Alpha.Default;
        /// <summary>
        /// Only the fore and back colours, BackColor2, BorderColor, Image and Cursor are cleared
        /// here, unlike Infragistics, whose Reset returns every property of the appearance to its
        /// default.
        /// </summary>
        public void Reset() { ResetForeColor(); ResetBackColor(); BackColor2 = BorderColor = Color.Empty; Image = null; Cursor = null; }
        /// <summary>Copies the colours, font and alignment that are set onto a control.</summary>
        public void ApplyTo(Control c)
        {
            if (!BackColor.IsEmpty) c.BackColor = BackColor;
            if (!ForeColor.IsEmpty) c.ForeColor = ForeColor;
            if (Cursor != null) c.Cursor = Cursor;
        }
    }
    public class Appearance : AppearanceBase
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }
        public string Key { get; set; }
    }

    public class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public Appearance Appearance { get; } = new Appearance();
        /// <summary>The bound list object the item stands for (combo editors bound to a data source).</summary>
        public object ListObject { get; internal set; }
        public override string ToString() => DisplayText ?? Convert.ToString(DataValue);
    }
    public class ValueListItemsCollection : List<ValueListItem>
    {
        public ValueListItem Add(object dataValue, string displayText) { var i = new ValueListItem(dataValue, displayText); base.Add(i); return i; }
        /// <summary>Adds an item for the value (an item itself is added as it is).</summary>
        public ValueListItem Add(object dataValue) { var i = dataValue as ValueListItem ?? new ValueListItem(dataValue, null); base.Add(i); return i; }
        /// <summary>Whether an item has the value.</summary>
        public bool Contains(object dataValue) => Exists(i => Equals(i.DataValue, dataValue));
    }
    /// <summary>Maps cell values to the text and picture shown for them.</summary>
    public class ValueList
    {
        public ValueList() { }
        public ValueList(int contextId) { }
        public string Key { get; set; }
        public ValueListDisplayStyle DisplayStyle { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public ValueListItem Find(object value) => ValueListItems.Find(i => Equals(i.DataValue, value) || (value != null && i.DataValue != null && i.DataValue.ToString() == value.ToString()));
    }

    /// <summary>A region of a control: the cell, row or header under a point, with its parents.</summary>
    public class UIElement
    {
        readonly Control m_control;
        public UIElement(UIElement parent, Rectangle rect) { Parent = parent; Rect = rect; }
        protected UIElement(Control control, Rectangle rect) { m_control = control; Rect = rect; }
        /// <summary>The control the element belongs to.</summary>
        public Control Control => m_control ?? Parent?.Control;
        /// <summary>Repaints the element's area (the whole control when the area is not known).</summary>
        public void Invalidate(bool invalidateChildren) { if (Rect.IsEmpty) Control?.Invalidate(); else Control?.Invalidate(Rect, invalidateChildren); }
        public UIElement Parent { get; }
        public Rectangle Rect { get; }
        public virtual UIElementsCollection ChildElements { get; } = new UIElementsCollection();
        public UIElement LastElementEntered { get; set; }
        /// <summary>
        /// This stub always gives the element itself, whatever the point. Infragistics gives the
        /// deepest child element that contains the point.
        /// </summary>
        public virtual UIElement ElementFromPoint(Point p) => this;
        /// <summary>
        /// This stub always gives null. Infragistics looks up the context of the requested type on
        /// the element and its ancestors.
        /// </summary>
        public virtual object GetContext(Type type) => null;
        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = Parent; e != null; e = e.Parent) if (type.IsInstanceOfType(e)) return e;
            return null;
        }
    }
    public class UIElementsCollection : List<UIElement> { }
    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    public interface ISupportStyling
    {
        string StyleLibraryName { get; set; }
        string StyleSetName { get; set; }
        bool UseAppStyling { get; set; }
    }

    public static class Office2007ColorTable
    {
        /// <summary>
        /// This stub gives a fixed system colour. In Infragistics the colour depends on the current
        /// Office 2007 colour scheme.
        /// </summary>
        public static class Colors { public static Color GroupBoxContentAreaGradientDark => SystemColors.ControlLight; }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskedEditTabNavigation { NextControl, NextSection }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabSizing { Default, Fixed, Justified, AutoSize }
}
