// Stand-in for the control suite's plain controls: labels, buttons, panels, group boxes, splitter and
// drop-down button (Infragistics.Win.Misc), editors (Infragistics.Win.UltraWinEditors), tabs
// (Infragistics.Win.UltraWinTabControl), status bar, progress bar and tooltips. Each derives from
// the nearest System.Windows.Forms control; appearance settings are read when painting.
// Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label, ISupportStyling
    {
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>The space around the text as horizontal and vertical amounts.</summary>
        public new Size Padding { get => new Size(base.Padding.Left, base.Padding.Top); set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); }
        public UIElementBorderStyle BorderStyleOuter { get => BorderStyle == BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid; set => BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? BorderStyle.None : BorderStyle.FixedSingle; }
        public Size ImageSize { get; set; }
        /// <summary>
        /// These three styling properties, here and on the other controls, are only stored, and no
        /// style library is applied. UseAppStyling starts false here, while in Infragistics it
        /// starts true and the named style set draws the control.
        /// </summary>
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            AppearancePainter.Apply(this, Appearance);
            if (Appearance.Image is Image img && Image != img) { Image = img; ImageAlign = ContentAlignment.MiddleLeft; }
            if (Appearance.TextHAlign != HAlign.Default || Appearance.TextVAlign != VAlign.Default) TextAlign = AppearancePainter.Align(Appearance.TextHAlign, Appearance.TextVAlign);
            base.OnPaint(e);
        }
    }

    internal static class AppearancePainter
    {
        internal static void Apply(Control c, AppearanceBase a)
        {
            if (!a.ForeColor.IsEmpty && c.ForeColor != a.ForeColor) c.ForeColor = a.ForeColor;
            if (!a.BackColor.IsEmpty && c.BackColor != a.BackColor) c.BackColor = a.BackColor;
            if (a.Cursor != null && c.Cursor != a.Cursor) c.Cursor = a.Cursor;
        }
        internal static ContentAlignment Align(HAlign h, VAlign v)
        {
            int col = h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : 0, row = v == VAlign.Top ? 0 : v == VAlign.Bottom ? 2 : 1;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    public class UltraButton : Button, ISupportStyling
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public UIElementButtonStyle ButtonStyle { get; set; }
        public Size ImageSize { get; set; }
        /// <summary>
        /// ShowFocusRect and ShowOutline are only stored, so the focus rectangle still draws as the
        /// WinForms Button draws it. Infragistics leaves it off when they are false.
        /// </summary>
        public bool ShowFocusRect { get; set; } = true;
        public bool ShowOutline { get; set; } = true;
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseHotTracking { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        bool m_hot;
        protected override void OnMouseEnter(EventArgs e) { m_hot = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { m_hot = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnPaint(PaintEventArgs e)
        {
            FlatStyle = ButtonStyle == UIElementButtonStyle.FlatBorderless || UseFlatMode == DefaultableBoolean.True ? FlatStyle.Flat : FlatStyle.Standard;
            if (ButtonStyle == UIElementButtonStyle.FlatBorderless) FlatAppearance.BorderSize = 0;
            AppearancePainter.Apply(this, m_hot && UseHotTracking == DefaultableBoolean.True ? HotTrackAppearance : Appearance);
            var img = (m_hot && UseHotTracking == DefaultableBoolean.True ? HotTrackAppearance.Image : null) ?? Appearance.Image;
            if (img is Image i && Image != i) Image = i;
            base.OnPaint(e);
        }
    }

    /// <summary>A panel whose children go into its ClientArea.</summary>
    public class UltraPanel : Panel, ISupportStyling
    {
        public UltraPanel() { ClientArea = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent }; Controls.Add(ClientArea); }
        public Panel ClientArea { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid;
            set => base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            AppearancePainter.Apply(this, Appearance);
            if (Appearance.ImageBackground != null && BackgroundImage != Appearance.ImageBackground) { BackgroundImage = Appearance.ImageBackground; BackgroundImageLayout = ImageLayout.Stretch; }
            base.OnPaint(e);
            if (!Appearance.BorderColor.IsEmpty && base.BorderStyle == System.Windows.Forms.BorderStyle.None && BorderStyle != UIElementBorderStyle.None)
                using (var p = new Pen(Appearance.BorderColor)) e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
        }
    }

    public class UltraGroupBox : GroupBox, ISupportStyling, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public Appearance Appearance { get; set; } = new Appearance();
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }

    /// <summary>A splitter that can also collapse the control it sizes.</summary>
    public class UltraSplitter : Splitter, ISupportStyling
    {
        bool m_collapsed;
        public UltraSplitter() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public Appearance HotTrackingButtonAppearance { get; set; } = new Appearance();
        public UIElementButtonStyle ButtonStyle { get; set; }
        public int RestoreExtent { get; set; }
        public new UIElementBorderStyle BorderStyle { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        public bool Collapsed
        {
            get => m_collapsed;
            set
            {
                if (m_collapsed == value) return;
                m_collapsed = value;
                var target = Target();
                if (target == null) return;
                bool horizontal = Dock == DockStyle.Left || Dock == DockStyle.Right;
                if (value) RestoreExtent = horizontal ? target.Width : target.Height;
                target.Visible = !value;
                if (!value && RestoreExtent > 0) { if (horizontal) target.Width = RestoreExtent; else target.Height = RestoreExtent; }
            }
        }
        /// <summary>The control docked on the same edge just outside the splitter.</summary>
        Control Target()
        {
            if (Parent == null) return null;
            int i = Parent.Controls.GetChildIndex(this);
            return Parent.Controls.Cast<Control>().Skip(i + 1).FirstOrDefault(c => c.Dock == Dock);
        }
    }

    /// <summary>A button with a drop-down arrow that opens its popup menu tool.</summary>
    public class UltraDropDownButton : Button
    {
        const int ArrowWidth = 14;
        public Appearance Appearance { get; set; } = new Appearance();
        public object PopupItem { get; set; }
        public bool AcceptsFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public Size ImageSize { get; set; }
        public bool IsDroppedDown { get; private set; }

        void DropDown()
        {
            var ce = new CancelEventArgs();
            OnDroppingDown(ce);
            if (ce.Cancel || !(PopupItem is PopupMenuTool popup)) return;
            IsDroppedDown = true;
            popup.ShowPopup(PointToScreen(new Point(0, Height)), this, () => { IsDroppedDown = false; OnClosedUp(EventArgs.Empty); });
        }
        public void CloseUp() { (PopupItem as PopupMenuTool)?.ClosePopup(); }
        /// <summary>
        /// These two raise nothing here. In Infragistics they raise the button's DroppingDown and
        /// ClosedUp events, which this stub does not have.
        /// </summary>
        protected virtual void OnDroppingDown(CancelEventArgs e) { }
        protected virtual void OnClosedUp(EventArgs e) { }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (mevent.Button == MouseButtons.Left && mevent.X >= Width - ArrowWidth) { DropDown(); return; }
            base.OnMouseUp(mevent);
        }
        protected override void OnClick(EventArgs e)
        {
            if (PointToClient(Cursor.Position).X >= Width - ArrowWidth) return;
            base.OnClick(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Appearance.Image is Image i && Image != i) { Image = i; ImageAlign = ContentAlignment.MiddleLeft; }
            base.OnPaint(e);
            int x = Width - ArrowWidth / 2 - 3, y = Height / 2 - 1;
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 3, y), new Point(x + 4, y), new Point(x, y + 4) });
        }
    }

    /// <summary>A tooltip shown on demand next to the mouse over its owner control.</summary>
    public class ToolTip : System.Windows.Forms.ToolTip
    {
        readonly Control m_owner;
        public ToolTip(Control owner) { m_owner = owner; }
        public string ToolTipText { get; set; }
        public ToolTipBorderStyle BorderStyle { get; set; }
        public void Show()
        {
            if (m_owner == null || string.IsNullOrEmpty(ToolTipText)) return;
            Point p = m_owner.PointToClient(Cursor.Position);
            Show(ToolTipText, m_owner, p.X, p.Y + 20);
        }
        public void Hide() { if (m_owner != null) Hide(m_owner); }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    using Infragistics.Win.UltraWinMaskedEdit;

    public class UltraTextEditor : TextBox, ISupportStyling, ISupportInitialize
    {
        // the editor takes a transparent back colour, as the designer code gives it
        public UltraTextEditor() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public Appearance Appearance { get; set; } = new Appearance();
        public bool AlwaysInEditMode { get; set; }
        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid;
            set => base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        protected override void OnCreateControl() { base.OnCreateControl(); Misc.AppearancePainter.Apply(this, Appearance); }
    }

    public class UltraCheckEditor : CheckBox, ISupportStyling, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public Appearance Appearance { get; set; } = new Appearance();
        public bool UseMnemonics { get => UseMnemonic; set => UseMnemonic = value; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }

    public class UltraNumericEditor : NumericUpDown, ISupportStyling
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public new object MaxValue { get => Maximum; set => Maximum = Convert.ToDecimal(value); }
        public new object MinValue { get => Minimum; set => Minimum = Convert.ToDecimal(value); }
        /// <summary>
        /// The value always comes back as an int, so 2.5 reads as 2. Infragistics returns the type
        /// its NumericType names.
        /// </summary>
        public new object Value { get => (int)base.Value; set => base.Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value))); }
        public char PromptChar { get; set; }
        /// <summary>
        /// Only stored: the NumericUpDown always shows its up and down buttons, while Infragistics
        /// shows them as this setting says.
        /// </summary>
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        public MaskedEditTabNavigation TabNavigation { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }

    /// <summary>A combo box whose selected item is a value list item carrying the bound list object.</summary>
    public class UltraComboEditor : ComboBox, ISupportStyling, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public Appearance Appearance { get; set; } = new Appearance();
        public new DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Win.DropDownStyle.DropDownList : Win.DropDownStyle.DropDown;
            set => base.DropDownStyle = value == Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public new ValueListItem SelectedItem
        {
            get => base.SelectedItem == null ? null : base.SelectedItem as ValueListItem ?? new ValueListItem(base.SelectedItem, GetItemText(base.SelectedItem)) { ListObject = base.SelectedItem };
            set => base.SelectedItem = value?.ListObject ?? value;
        }
        public event EventHandler SelectionChanged;
        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); SelectionChanged?.Invoke(this, e); }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }

    /// <summary>Hosts a control as the editor of grid cells; the grid reads which controls it names.</summary>
    public class UltraControlContainerEditor : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public UltraControlContainerEditor() { }
        public UltraControlContainerEditor(IContainer container) { container?.Add(this); }
        public Control ContainingControl { get; set; }
        public Control RenderingControl { get; set; }
        public Control EditingControl { get; set; }
        public string Name { get; set; }
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, Flat, PropertyPage, Office2007Ribbon, VisualStudio2005, Wizard }

    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }
    /// <summary>Holds the controls shown on every tab; they move onto the tab that is selected.</summary>
    public class UltraTabSharedControlsPage : UltraTabPageControl { }

    public class UltraTab
    {
        internal UltraTabControl Control;
        UltraTabPageControl m_page;
        string m_text;
        bool m_visible = true;
        public UltraTab() { }
        public UltraTab(string key, string text) { Key = key; Text = text; }
        public string Key { get; set; }
        public object Tag { get; set; }
        public string ForceApplyResources { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public string Text { get => m_page?.Text ?? m_text; set { m_text = value; if (m_page != null) m_page.Text = value; } }
        public UltraTabPageControl TabPage
        {
            get => m_page;
            set { m_page = value; if (value != null) { value.Tab = this; if (m_text != null) value.Text = m_text; } Control?.Sync(); }
        }
        public bool Visible { get => m_visible; set { m_visible = value; Control?.Sync(); } }
        /// <summary>
        /// Only stored: a disabled tab can still be selected here, unlike Infragistics, which keeps
        /// a tab with Enabled false from being selected.
        /// </summary>
        public bool Enabled { get; set; } = true;
        public int Index => Control?.Tabs.IndexOf(this) ?? -1;
        public int VisibleIndex => Control == null ? -1 : Control.Tabs.Where(t => t.Visible).ToList().IndexOf(this);
        public bool Selected => Control?.SelectedTab == this;
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        readonly List<UltraTab> m_tabs = new List<UltraTab>();
        readonly UltraTabControl m_ctl;
        internal UltraTabsCollection(UltraTabControl ctl) { m_ctl = ctl; }
        public int Count => m_tabs.Count;
        public UltraTab this[int index] => m_tabs[index];
        public UltraTab this[string key] => m_tabs.FirstOrDefault(t => t.Key == key) ?? throw new KeyNotFoundException("Tab not found: " + key);
        public bool Exists(string key) => m_tabs.Any(t => t.Key == key);
        public int IndexOf(UltraTab tab) => m_tabs.IndexOf(tab);
        public UltraTab Add(string key, string text) { var t = new UltraTab(key, text) { TabPage = new UltraTabPageControl() }; Add(t); return t; }
        public void Add(UltraTab tab) { tab.Control = m_ctl; m_tabs.Add(tab); m_ctl.Sync(); }
        public void AddRange(UltraTab[] tabs) { foreach (var t in tabs) { t.Control = m_ctl; m_tabs.Add(t); } m_ctl.Sync(); }
        public void Remove(UltraTab tab) { if (m_tabs.Remove(tab)) { tab.Control = null; m_ctl.Sync(); } }
        public void Clear() { m_tabs.Clear(); m_ctl.Sync(); }
        public IEnumerator<UltraTab> GetEnumerator() => m_tabs.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A TabControl whose pages are those of its visible tabs, in order; the wizard style hides the headers.</summary>
    public class UltraTabControl : TabControl, ISupportStyling, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        UltraTabSharedControlsPage m_shared;
        UltraTabControlStyle m_style;
        bool m_syncing;
        public UltraTabControl() { Tabs = new UltraTabsCollection(this); }
        public UltraTabsCollection Tabs { get; }
        public UltraTabSharedControlsPage SharedControlsPage
        {
            get => m_shared;
            set
            {
                // Controls the designer shared before naming the page move onto it.
                if (m_shared != null && value != null && m_shared != value)
                    foreach (Control c in m_shared.Controls.Cast<Control>().ToList()) value.Controls.Add(c);
                m_shared = value;
                Sync();
            }
        }
        public Control.ControlCollection SharedControls => (m_shared ?? (m_shared = new UltraTabSharedControlsPage())).Controls;
        public UltraTabControlStyle Style
        {
            get => m_style;
            set
            {
                m_style = value;
                if (value != UltraTabControlStyle.Wizard) return;
                Appearance = TabAppearance.FlatButtons;
                ItemSize = new Size(0, 1);
                SizeMode = TabSizeMode.Fixed;
            }
        }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        public UltraTab SelectedTab
        {
            get => (base.SelectedTab as UltraTabPageControl)?.Tab;
            set { if (value?.TabPage != null && value.Visible) base.SelectedTab = value.TabPage; }
        }
        public UltraTab ActiveTab { get => SelectedTab; set => SelectedTab = value; }

        /// <summary>Makes the shown pages those of the visible tabs, keeping the selection where it can.</summary>
        internal void Sync()
        {
            if (m_syncing) return;
            m_syncing = true;
            try
            {
                var sel = base.SelectedTab;
                var want = Tabs.Where(t => t.Visible && t.TabPage != null && t.TabPage != m_shared).Select(t => (TabPage)t.TabPage).ToList();
                var shown = TabPages.Cast<TabPage>().ToList();
                if (!shown.SequenceEqual(want))
                {
                    SuspendLayout();
                    foreach (var p in shown) if (!want.Contains(p)) TabPages.Remove(p);
                    for (int i = 0; i < want.Count; i++)
                    {
                        if (i < TabPages.Count && TabPages[i] == want[i]) continue;
                        if (TabPages.Contains(want[i])) TabPages.Remove(want[i]);
                        TabPages.Insert(i, want[i]);
                    }
                    ResumeLayout();
                }
                if (sel != null && TabPages.Contains(sel)) base.SelectedTab = sel;
                MoveShared();
            }
            finally { m_syncing = false; }
        }
        readonly List<Control> m_sharedControls = new List<Control>();
        void MoveShared()
        {
            if (m_shared == null || base.SelectedTab == null) return;
            foreach (Control c in m_shared.Controls) if (!m_sharedControls.Contains(c)) m_sharedControls.Add(c);
            foreach (var c in m_sharedControls) if (c.Parent != base.SelectedTab) { base.SelectedTab.Controls.Add(c); c.BringToFront(); }
        }
        protected override void OnSelectedIndexChanged(EventArgs e) { MoveShared(); base.OnSelectedIndexChanged(e); }
        protected override void OnCreateControl() { base.OnCreateControl(); Sync(); }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    public enum PanelSizingMode { Default, Fixed, Adjustable, Automatic, Spring }
    public enum ViewStyle { Default, Standard, Office2007 }

    public class UltraStatusPanel
    {
        internal readonly ToolStripStatusLabel Label = new ToolStripStatusLabel { TextAlign = ContentAlignment.MiddleLeft };
        PanelSizingMode m_sizing;
        public string Key { get; set; }
        public string Text { get => Label.Text; set => Label.Text = value; }
        public int Width { get => Label.Width; set { Label.AutoSize = false; Label.Width = value; } }
        public int MinWidth { get; set; }
        public bool Visible { get => Label.Visible; set => Label.Visible = value; }
        public DefaultableBoolean WrapText { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public PanelSizingMode SizingMode
        {
            get => m_sizing;
            set { m_sizing = value; Label.Spring = value == PanelSizingMode.Spring; Label.AutoSize = value == PanelSizingMode.Automatic || value == PanelSizingMode.Default; }
        }
    }

    public class StatusPanelsCollection : IEnumerable<UltraStatusPanel>
    {
        readonly List<UltraStatusPanel> m_panels = new List<UltraStatusPanel>();
        readonly UltraStatusBar m_bar;
        internal StatusPanelsCollection(UltraStatusBar bar) { m_bar = bar; }
        public int Count => m_panels.Count;
        public UltraStatusPanel this[int index] => m_panels[index];
        public UltraStatusPanel this[string key] => m_panels.FirstOrDefault(p => p.Key == key) ?? throw new KeyNotFoundException("Panel not found: " + key);
        public bool Exists(string key) => m_panels.Any(p => p.Key == key);
        public UltraStatusPanel Add(string key) { var p = new UltraStatusPanel { Key = key }; Add(p); return p; }
        public void Add(UltraStatusPanel p) { m_panels.Add(p); m_bar.Items.Add(p.Label); m_bar.TextLabel.Visible = false; }
        public void AddRange(UltraStatusPanel[] panels) { foreach (var p in panels) Add(p); }
        public void Clear() { foreach (var p in m_panels) m_bar.Items.Remove(p.Label); m_panels.Clear(); m_bar.TextLabel.Visible = true; }
        public IEnumerator<UltraStatusPanel> GetEnumerator() => m_panels.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A status strip showing its panels, or its text when it has none.</summary>
    public class UltraStatusBar : StatusStrip, ISupportStyling, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        internal readonly ToolStripStatusLabel TextLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        public UltraStatusBar() { Items.Add(TextLabel); Panels = new StatusPanelsCollection(this); }
        public StatusPanelsCollection Panels { get; }
        public override string Text { get => TextLabel.Text; set { TextLabel.Text = value; base.Text = value; } }
        public new DefaultableBoolean SizeGripVisible { get => base.SizingGrip ? DefaultableBoolean.True : DefaultableBoolean.False; set => base.SizingGrip = value != DefaultableBoolean.False; }
        public ViewStyle ViewStyle { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar, ISupportStyling
    {
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        /// <summary>
        /// The image and enabled arguments are dropped here. Infragistics keeps them as the info's
        /// ToolTipImage and Enabled.
        /// </summary>
        public UltraToolTipInfo(string text, ToolTipImage image, string title, DefaultableBoolean enabled) { ToolTipText = text; ToolTipTitle = title; }
        public string ToolTipText { get; set; }
        public string ToolTipTextFormatted { get; set; }
        public string ToolTipTitle { get; set; }
        /// <summary>The text to show: the plain text, or the formatted text without its markup.</summary>
        internal string Plain => !string.IsNullOrEmpty(ToolTipText) ? ToolTipText
            : System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(ToolTipTextFormatted ?? "", "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", ""));
    }
    public enum ToolTipImage { Default, None, Error, Info, Warning }

    /// <summary>Shows the tooltip info assigned to each control.</summary>
    public class UltraToolTipManager : Component
    {
        readonly System.Windows.Forms.ToolTip m_tip = new System.Windows.Forms.ToolTip();
        readonly Dictionary<Control, UltraToolTipInfo> m_infos = new Dictionary<Control, UltraToolTipInfo>();
        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) : this() { container?.Add(this); }
        /// <summary>
        /// Only stored: the tips always show in the plain WinForms style here, unlike Infragistics,
        /// where this setting picks the tip's look.
        /// </summary>
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public int InitialDelay { get => m_tip.InitialDelay; set => m_tip.InitialDelay = value; }
        public int AutoPopDelay { get => m_tip.AutoPopDelay; set => m_tip.AutoPopDelay = value; }
        /// <summary>
        /// The info returned here is only kept, and text set on it afterwards never reaches the
        /// WinForms tooltip, so only SetUltraToolTip makes a tip show. In Infragistics, setting the
        /// text of the returned info shows that tip.
        /// </summary>
        public UltraToolTipInfo GetUltraToolTip(Control control) => m_infos.TryGetValue(control, out var i) ? i : (m_infos[control] = new UltraToolTipInfo());
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            m_infos[control] = info;
            // One WinForms ToolTip serves all controls, so the title last set shows on every
            // control's tip. Infragistics gives each control the title of its own info.
            m_tip.ToolTipTitle = info?.ToolTipTitle ?? "";
            // Formatted text is shown as plain text, with its tags stripped and a line-break tag
            // turned into a line break. Infragistics renders the formatting.
            m_tip.SetToolTip(control, info?.Plain);
        }
        protected override void Dispose(bool disposing) { if (disposing) m_tip.Dispose(); base.Dispose(disposing); }
    }
}
