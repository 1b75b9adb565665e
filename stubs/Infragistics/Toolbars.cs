// Stand-in for the control suite's toolbars and menus (namespace Infragistics.Win.UltraWinToolbars):
// tools registered by key with the manager, placed as instances on toolbars and popup menus, shown as
// real ToolStrips and menus (buttons, state buttons, popups, combo boxes, font and colour pickers,
// hosted controls), raising ToolClick with the tool, and running tools by their shortcut keys.
// Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Imitates a WinForms toolbar and menu library. Tools are registered by key with the manager,
    /// and adding one to a toolbar or popup menu makes an instance that shares the root tool's
    /// ToolState: its props, checked state, value and handlers. Because of that sharing, a change
    /// to shared props refreshes every shown item. Each UltraToolbar rebuilds its ToolStrip or
    /// MenuStrip from its instances, and the manager places the strip in a Panel dock area on its
    /// edge; BeginUpdate/EndUpdate and a running BeforeToolDropdown hold rebuilds back. A click
    /// raises the tool's ToolClick and then the manager's, and a key-down message filter runs the
    /// first enabled, visible registered tool whose shortcut matches while the manager's form is
    /// active.
    /// </summary>
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum GrabHandleStyle { Default, None, Hidden, Standard, VerticalBar }
    public enum StateButtonMenuDisplayStyle { DisplayCheckmark, DisplayToolImage }
    public enum ToolDisplayStyle { Default, ImageOnlyOnToolbars, ImageAndText, TextOnlyAlways, TextOnlyInMenus, DefaultForToolType }
    public enum DropDownArrowStyle { Default, None, Standard, Segmented }
    public enum PropertyIds { Caption, Enabled, Visible, Checked, Tools, Appearance, Shortcut, ToolTipText, DisplayStyle, Value }

    public class ToolAppearances
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance PressedAppearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public Appearance AppearanceOnToolbar { get; set; } = new Appearance();
        public Appearance AppearanceOnMenu { get; set; } = new Appearance();
    }

    /// <summary>The properties shared by every instance of a tool; changing one updates all shown items.</summary>
    public class SharedProps
    {
        readonly ToolBase m_tool;
        internal SharedProps(ToolBase tool) { m_tool = tool; }
        string m_caption = "", m_tip;
        bool m_enabled = true, m_visible = true;
        Shortcut m_shortcut;
        ToolDisplayStyle m_display;
        public string Caption { get => m_caption; set { m_caption = value ?? ""; Changed(PropertyIds.Caption); } }
        public bool Enabled { get => m_enabled; set { if (m_enabled == value) return; m_enabled = value; Changed(PropertyIds.Enabled); } }
        public bool Visible { get => m_visible; set { if (m_visible == value) return; m_visible = value; Changed(PropertyIds.Visible); } }
        public string ToolTipText { get => m_tip; set { m_tip = value; Changed(PropertyIds.ToolTipText); } }
        public Shortcut Shortcut { get => m_shortcut; set { m_shortcut = value; Changed(PropertyIds.Shortcut); } }
        public ToolDisplayStyle DisplayStyle { get => m_display; set { m_display = value; Changed(PropertyIds.DisplayStyle); } }
        public string Category { get; set; }
        public ToolAppearances AppearancesSmall { get; } = new ToolAppearances();
        public ToolAppearances AppearancesLarge { get; } = new ToolAppearances();
        public event SubObjectPropChangeEventHandler SubObjectPropChanged;
        internal void Changed(PropertyIds id)
        {
            m_tool.S.Refresh();
            SubObjectPropChanged?.Invoke(new PropChangeInfo(this, id));
        }
    }

    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
        public string ButtonGroup { get; set; }
        public int Width { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>What all instances of one tool share: its props, state, value, child tools and event handlers.</summary>
    internal class ToolState
    {
        public SharedProps Props;
        public bool Checked;
        public object Value;
        public ValueList ValueList;
        public Color Color = Color.Empty;
        public ToolsCollection Tools;
        public UltraToolbarsManager Manager;
        public ToolClickEventHandler Click;
        public ToolDropdownEventHandler Closeup;
        public ToolKeyEventHandler KeyDown;
        public ToolEventHandler ValueChanged;
        public readonly List<ToolBase> Instances = new List<ToolBase>();
        public void Refresh() { foreach (var t in Instances) t.UpdateItem(); }
    }

    public abstract class ToolBase
    {
        internal ToolState S = new ToolState();
        internal ToolStripItem Item;
        internal object Owner;

        protected ToolBase(string key)
        {
            Key = key;
            S.Props = new SharedProps(this);
            S.Instances.Add(this);
        }

        public string Key { get; set; }
        public SharedProps SharedProps => S.Props;
        public InstanceProps InstanceProps { get; private set; } = new InstanceProps();
        public object Tag { get; set; }
        public UltraToolbarsManager ToolbarsManager => S.Manager;
        public bool OwnerIsToolbar => Owner is UltraToolbar;
        public bool EnabledResolved => SharedProps.Enabled && (!(Owner is ToolBase p) || p.EnabledResolved);
        public bool VisibleResolved => SharedProps.Visible && InstanceProps.Visible;
        public string CaptionResolved => InstanceProps.Caption ?? SharedProps.Caption;
        /// <summary>Selected or pressed; setting it selects the tool's item, or clearing it hands the focus back to the strip's container.</summary>
        public bool IsActiveTool
        {
            get => Item != null && (Item.Selected || Item.Pressed);
            set { if (Item == null) return; if (value) Item.Select(); else Item.Owner?.Parent?.Focus(); }
        }

        public event ToolClickEventHandler ToolClick { add => S.Click += value; remove => S.Click -= value; }

        /// <summary>A new instance of this tool for a toolbar or menu; it shares the props and state.</summary>
        internal ToolBase CreateInstance(object owner)
        {
            var t = (ToolBase)MemberwiseClone();
            t.InstanceProps = new InstanceProps();
            t.Item = null;
            t.Owner = owner;
            S.Instances.Add(t);
            return t;
        }

        /// <summary>Clicks the tool: raises its ToolClick and then the manager's.</summary>
        public void PerformClick() => OnToolClick(new ToolClickEventArgs(this));
        protected virtual void OnToolClick(ToolClickEventArgs e)
        {
            S.Click?.Invoke(this, e);
            S.Manager?.RaiseToolClick(e);
        }
        protected virtual void OnObjectPropChanged(PropChangeInfo propChange) { }
        internal void RaiseObjectPropChanged(PropertyIds id) => OnObjectPropChanged(new PropChangeInfo(this, id));

        internal virtual ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            item.Click += (s, e) => PerformClick();
            return item;
        }
        internal ToolStripItem GetItem(bool inMenu)
        {
            Item = CreateItem(inMenu);
            Item.Tag = this;
            UpdateItem();
            return Item;
        }
        internal virtual void UpdateItem()
        {
            var item = Item;
            if (item == null) return;
            bool inMenu = item.OwnerItem != null || item is ToolStripMenuItem;
            var style = SharedProps.DisplayStyle;
            item.Text = CaptionResolved;
            item.Enabled = SharedProps.Enabled;
            item.Visible = VisibleResolved;
            var img = Image(inMenu);
            item.Image = style == ToolDisplayStyle.TextOnlyAlways || (style == ToolDisplayStyle.TextOnlyInMenus && inMenu) ? null : img;
            item.DisplayStyle = item.Image == null ? ToolStripItemDisplayStyle.Text
                : !inMenu && (style == ToolDisplayStyle.ImageOnlyOnToolbars || style == ToolDisplayStyle.Default && !(this is PopupMenuTool)) ? ToolStripItemDisplayStyle.Image
                : ToolStripItemDisplayStyle.ImageAndText;
            item.ToolTipText = SharedProps.ToolTipText ?? CaptionResolved.Replace("&", "");
            if (item is ToolStripMenuItem mi && SharedProps.Shortcut != Shortcut.None)
                mi.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)SharedProps.Shortcut);
        }
        internal Image Image(bool inMenu)
        {
            foreach (var a in inMenu ? new[] { SharedProps.AppearancesSmall.AppearanceOnMenu, SharedProps.AppearancesSmall.Appearance, SharedProps.AppearancesLarge.Appearance }
                                     : new[] { SharedProps.AppearancesSmall.AppearanceOnToolbar, SharedProps.AppearancesSmall.Appearance, SharedProps.AppearancesLarge.AppearanceOnToolbar, SharedProps.AppearancesLarge.Appearance })
                if (a.Image is Image i) return i;
            return null;
        }
        public override string ToString() => CaptionResolved;
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ToolBase
    {
        public StateButtonTool(string key) : base(key) { }
        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }
        public bool Checked
        {
            get => S.Checked;
            set { if (S.Checked == value) return; S.Checked = value; S.Refresh(); }
        }
        protected override void OnToolClick(ToolClickEventArgs e) { Checked = !Checked; base.OnToolClick(e); }
        internal override void UpdateItem()
        {
            base.UpdateItem();
            if (Item is ToolStripButton b) b.Checked = Checked;
            if (Item is ToolStripMenuItem m)
            {
                m.Checked = Checked && (MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayCheckmark || m.Image == null);
                if (Checked && MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayToolImage && m.Image != null) m.BackColor = SystemColors.ControlLight;
                else m.ResetBackColor();
            }
        }
    }

    public class PopupMenuTool : ToolBase
    {
        ContextMenuStrip m_popup;
        public PopupMenuTool(string key) : base(key) { S.Tools = new ToolsCollection(this); }
        public ToolsCollection Tools => S.Tools;
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public bool IsOpen => m_popup != null && m_popup.Visible || Item is ToolStripDropDownItem d && d.DropDown.Visible;

        /// <summary>Opens the menu at a point on the screen.</summary>
        public void ShowPopup(Point screenPoint, Control owner) => ShowPopup(screenPoint, owner, null);
        internal void ShowPopup(Point screenPoint, Control owner, Action closed)
        {
            m_popup?.Dispose();
            m_popup = new ContextMenuStrip();
            if (closed != null) m_popup.Closed += (s, e) => closed();
            Fill(m_popup.Items);
            if (!S.Manager?.RaiseBeforeDropdown(this) ?? true) m_popup.Show(screenPoint);
        }
        public void ShowPopup(Point screenPoint) => ShowPopup(screenPoint, null);
        public void ClosePopup()
        {
            m_popup?.Close();
            if (Item is ToolStripDropDownItem d) d.HideDropDown();
        }
        /// <summary>The segmented button part was clicked: clicks the popup tool itself.</summary>
        protected virtual void OnToolClick() => base.OnToolClick(new ToolClickEventArgs(this));

        internal void Fill(ToolStripItemCollection items)
        {
            items.Clear();
            foreach (ToolBase t in Tools)
            {
                if (t.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                items.Add(t.GetItem(true));
            }
        }
        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem()
                : DropDownArrowStyle == DropDownArrowStyle.Segmented ? new ToolStripSplitButton() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            item.DropDownItems.Add(new ToolStripMenuItem());
            item.DropDownOpening += (s, e) => { Fill(item.DropDownItems); if (S.Manager?.RaiseBeforeDropdown(this) == true) item.DropDown.Close(); };
            if (item is ToolStripSplitButton split) split.ButtonClick += (s, e) => OnToolClick();
            return item;
        }
    }

    public class ComboBoxTool : ToolBase
    {
        public ComboBoxTool(string key) : base(key) { }
        public ValueList ValueList { get => S.ValueList ?? (S.ValueList = new ValueList()); set { S.ValueList = value; S.Refresh(); } }
        public DropDownStyle DropDownStyle { get; set; }
        public object Value { get => S.Value; set { S.Value = value; S.Refresh(); } }
        /// <summary>The shown text; setting it selects the list item showing that text, or keeps the text as the value.</summary>
        public string Text
        {
            get => Convert.ToString(Value);
            set => Value = ValueList.ValueListItems.FirstOrDefault(i => i.ToString() == value)?.DataValue ?? value;
        }
        public event ToolDropdownEventHandler AfterToolCloseup { add => S.Closeup += value; remove => S.Closeup -= value; }
        public event ToolKeyEventHandler ToolKeyDown { add => S.KeyDown += value; remove => S.KeyDown -= value; }
        public event ToolEventHandler ToolValueChanged { add => S.ValueChanged += value; remove => S.ValueChanged -= value; }
        internal virtual IEnumerable<object> Items => ValueList.ValueListItems;
        internal override ToolStripItem CreateItem(bool inMenu)
        {
            var cb = new ToolStripComboBox { DropDownStyle = DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            cb.Items.AddRange(Items.ToArray());
            cb.SelectedIndexChanged += (s, e) => SetValue(cb.SelectedItem is ValueListItem v ? v.DataValue : cb.SelectedItem?.ToString());
            cb.TextUpdate += (s, e) => S.Value = cb.Text;
            cb.DropDownClosed += (s, e) => S.Closeup?.Invoke(this, new ToolDropdownEventArgs(this));
            cb.KeyDown += (s, e) => S.KeyDown?.Invoke(this, new ToolKeyEventArgs(this, e.KeyCode));
            return cb;
        }
        void SetValue(object v)
        {
            if (Equals(S.Value, v)) return;
            S.Value = v;
            S.ValueChanged?.Invoke(this, new ToolEventArgs(this));
        }
        internal override void UpdateItem()
        {
            base.UpdateItem();
            if (!(Item is ToolStripComboBox cb)) return;
            cb.DisplayStyle = ToolStripItemDisplayStyle.Text;
            if (InstanceProps.Width > 0) cb.Width = InstanceProps.Width;
            object sel = cb.Items.Cast<object>().FirstOrDefault(i => Equals(i is ValueListItem v ? v.DataValue : i, S.Value) || Convert.ToString(i is ValueListItem w ? w.DataValue : i) == Convert.ToString(S.Value));
            if (sel != null) cb.SelectedItem = sel; else cb.Text = Convert.ToString(S.Value);
        }
    }

    public class FontListTool : ComboBoxTool
    {
        public FontListTool(string key) : base(key) { }
        internal override IEnumerable<object> Items => FontFamily.Families.Select(f => (object)f.Name);
    }

    public class PopupColorPickerTool : ToolBase
    {
        public PopupColorPickerTool(string key) : base(key) { }
        public Color SelectedColor { get => S.Color; set { S.Color = value; S.Refresh(); } }
        public bool ShowTransparentColor { get; set; }
        public event ToolEventHandler ToolValueChanged { add => S.ValueChanged += value; remove => S.ValueChanged -= value; }
        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            item.Click += (s, e) =>
            {
                using (var dlg = new ColorDialog { Color = SelectedColor })
                    if (dlg.ShowDialog() == DialogResult.OK && dlg.Color != SelectedColor)
                    {
                        SelectedColor = dlg.Color;
                        S.ValueChanged?.Invoke(this, new ToolEventArgs(this));
                    }
            };
            return item;
        }
    }

    public class ControlContainerTool : ToolBase
    {
        Control m_control;
        public ControlContainerTool(string key) : base(key) { }
        public Control Control { get => m_control; set { m_control = value; S.Manager?.RebuildAll(); } }
        internal override ToolStripItem CreateItem(bool inMenu) =>
            Control == null ? new ToolStripLabel() : (ToolStripItem)new ToolStripControlHost(Control) { AutoSize = false, Size = Control.Size };
        internal override void UpdateItem()
        {
            if (Item == null) return;
            Item.Visible = VisibleResolved;
            Item.Enabled = SharedProps.Enabled;
        }
    }

    /// <summary>Tools of the manager (the roots), or the instances on a toolbar or popup menu.</summary>
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        readonly List<ToolBase> m_tools = new List<ToolBase>();
        readonly object m_owner;
        internal ToolsCollection(object owner) { m_owner = owner; }
        UltraToolbarsManager Manager => m_owner as UltraToolbarsManager ?? (m_owner as UltraToolbar)?.ToolbarsManager ?? (m_owner as ToolBase)?.ToolbarsManager;
        public int Count => m_tools.Count;
        public ToolBase this[int index] => m_tools[index];
        public ToolBase this[string key] => m_tools.FirstOrDefault(t => t.Key == key) ?? throw new KeyNotFoundException("Tool not found: " + key);
        public bool Exists(string key) => m_tools.Any(t => t.Key == key);
        public bool Contains(ToolBase tool) => m_tools.Contains(tool);

        /// <summary>On the manager: registers the tool. Elsewhere: adds an instance of it and returns that.</summary>
        public ToolBase Add(ToolBase tool)
        {
            if (m_owner is UltraToolbarsManager mgr)
            {
                if (Exists(tool.Key)) throw new ArgumentException("A tool with key '" + tool.Key + "' already exists.");
                tool.S.Manager = mgr;
                m_tools.Add(tool);
                return tool;
            }
            var root = Manager != null && Manager.Tools.Exists(tool.Key) ? Manager.Tools[tool.Key] : tool;
            var inst = root.CreateInstance(m_owner);
            m_tools.Add(inst);
            Changed();
            return inst;
        }
        public ToolBase AddTool(string key) => Add(Manager.Tools[key]);
        public void AddToolRange(string[] keys) { foreach (var k in keys) AddTool(k); }
        public void AddRange(ToolBase[] tools) { foreach (var t in tools) Add(t); }
        public void Remove(ToolBase tool) { if (m_tools.Remove(tool)) { tool.S.Instances.Remove(tool); Changed(); } }
        public void Clear()
        {
            foreach (var t in m_tools) if (!(m_owner is UltraToolbarsManager)) t.S.Instances.Remove(t);
            m_tools.Clear();
            Changed();
        }
        void Changed()
        {
            (m_owner as ToolBase)?.RaiseObjectPropChanged(PropertyIds.Tools);
            (m_owner as UltraToolbar)?.Rebuild();
        }
        public IEnumerator<ToolBase> GetEnumerator() => m_tools.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// These settings are only stored, and Rebuild reads just GrabHandleStyle and UseLargeImages.
    /// Floating, docking, hiding and customize permissions, fill-row and caption placement
    /// therefore have no effect here, unlike the library, where they govern what the user may do
    /// with a toolbar.
    /// </summary>
    public class ToolbarSettings
    {
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
        public DefaultableBoolean UseLargeImages { get; set; }
        public GrabHandleStyle GrabHandleStyle { get; set; }
        public TextPlacement CaptionPlacement { get; set; }
    }

    /// <summary>A toolbar; shown as a ToolStrip (a MenuStrip for the main menu bar).</summary>
    public class UltraToolbar
    {
        internal ToolStrip Strip;
        public UltraToolbar(string key) { Key = key; Tools = new ToolsCollection(this); }
        public string Key { get; }
        public string Text { get; set; }
        public ToolsCollection Tools { get; }
        public ToolbarSettings Settings { get; } = new ToolbarSettings();
        public UltraToolbarsManager ToolbarsManager { get; internal set; }
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public DockedPosition DockedPosition { get; set; }
        public bool IsMainMenuBar { get; set; }
        bool m_visible = true;
        public bool Visible { get => m_visible; set { m_visible = value; if (Strip != null) Strip.Visible = value; } }
        public ToolsCollection NonInheritedTools => Tools;

        internal void Rebuild()
        {
            if (ToolbarsManager == null || ToolbarsManager.Updating) return;
            // the suite's toolbars paint on the window's thread: a change made on another thread is shown from there
            if (Strip != null && Strip.IsHandleCreated && Strip.InvokeRequired) { Strip.BeginInvoke((Action)Rebuild); return; }
            if (Strip == null)
            {
                Strip = IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                Strip.Text = Text;
                Strip.Tag = this;
            }
            Strip.Visible = m_visible;
            Strip.GripStyle = Settings.GrabHandleStyle == GrabHandleStyle.Hidden || Settings.GrabHandleStyle == GrabHandleStyle.None ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
            if (Settings.UseLargeImages == DefaultableBoolean.True) Strip.ImageScalingSize = new Size(32, 32);
            Strip.SuspendLayout();
            var replaced = Strip.Items.Cast<ToolStripItem>().ToList();
            Strip.Items.Clear();
            replaced.ForEach(i => i.Dispose());
            foreach (ToolBase t in Tools)
            {
                if (t.InstanceProps.IsFirstInGroup && Strip.Items.Count > 0) Strip.Items.Add(new ToolStripSeparator());
                Strip.Items.Add(t.GetItem(IsMainMenuBar));
            }
            Strip.ResumeLayout();
            ToolbarsManager.Place(this);
        }
    }

    public class ToolbarsCollection : IEnumerable<UltraToolbar>
    {
        readonly List<UltraToolbar> m_bars = new List<UltraToolbar>();
        readonly UltraToolbarsManager m_mgr;
        internal ToolbarsCollection(UltraToolbarsManager mgr) { m_mgr = mgr; }
        public int Count => m_bars.Count;
        public UltraToolbar this[int index] => m_bars[index];
        public UltraToolbar this[string key] => m_bars.FirstOrDefault(b => b.Key == key) ?? throw new KeyNotFoundException("Toolbar not found: " + key);
        public bool Exists(string key) => m_bars.Any(b => b.Key == key);
        public void Add(UltraToolbar bar) { bar.ToolbarsManager = m_mgr; m_bars.Add(bar); bar.Rebuild(); }
        public UltraToolbar AddToolbar(string key) { var b = new UltraToolbar(key); Add(b); return b; }
        public void AddRange(UltraToolbar[] bars) { foreach (var b in bars) Add(b); }
        public void Clear() { foreach (var b in m_bars) b.Strip?.Dispose(); m_bars.Clear(); }
        public IEnumerator<UltraToolbar> GetEnumerator() => m_bars.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ApplicationMenu { public bool Visible { get; set; } }
    /// <summary>
    /// Visible is only stored and nothing ribbon-like is shown, unlike the library, which displays
    /// a ribbon when it is set.
    /// </summary>
    public class Ribbon
    {
        public bool Visible { get; set; }
        public ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
    }

    /// <summary>An edge of the container where the manager's toolbars are docked.</summary>
    public class UltraToolbarsDockArea : Panel
    {
        UltraToolbarsManager m_mgr;
        DockedPosition m_pos;
        public UltraToolbarsDockArea() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public DockedPosition DockedPosition
        {
            get => m_pos;
            // Floating falls through to DockStyle.Right, so a floating toolbar ends up docked on
            // the right edge here, unlike the library, which shows floating toolbars in their own
            // window.
            set { m_pos = value; Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right; }
        }
        public UltraToolbarsManager ToolbarsManager
        {
            get => m_mgr;
            set { m_mgr = value; value?.Register(this); }
        }
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public class ToolDropdownEventArgs : ToolEventArgs { public ToolDropdownEventArgs(ToolBase tool) : base(tool) { } }
    public class ToolKeyEventArgs : ToolEventArgs
    {
        public ToolKeyEventArgs(ToolBase tool, Keys keyCode) : base(tool) { KeyCode = keyCode; }
        public Keys KeyCode { get; }
    }
    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }
    public class BeforeDisplayCustomizeDialogEventArgs : CancelEventArgs { }
    public class BeforeToolbarListDropdownEventArgs : CancelEventArgs { }
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);
    public delegate void ToolKeyEventHandler(object sender, ToolKeyEventArgs e);
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);
    public delegate void BeforeDisplayCustomizeDialogEventHandler(object sender, BeforeDisplayCustomizeDialogEventArgs e);
    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);

    /// <summary>Owns the tools and toolbars of a container and shows the toolbars on its top edge.</summary>
    public class UltraToolbarsManager : Component, ISupportInitialize, ISupportStyling, IMessageFilter
    {
        readonly List<UltraToolbarsDockArea> m_areas = new List<UltraToolbarsDockArea>();
        Control m_container;
        int m_updateLevel;

        public UltraToolbarsManager() { Tools = new ToolsCollection(this); Toolbars = new ToolbarsCollection(this); Application.AddMessageFilter(this); }
        public UltraToolbarsManager(IContainer container) : this() { container?.Add(this); }

        public ToolsCollection Tools { get; }
        public ToolbarsCollection Toolbars { get; }
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
        public Ribbon Ribbon { get; } = new Ribbon();
        public bool LockToolbars { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public bool Office2007UICompatibility { get; set; }
        public int DesignerFlags { get; set; }
        /// <summary>
        /// StyleLibraryName, StyleSetName and UseAppStyling are only stored; no style library is
        /// loaded or applied, unlike the library's app styling.
        /// </summary>
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        public Control DockWithinContainer { get => m_container; set { m_container = value; RebuildAll(); } }
        internal bool Updating => m_updateLevel > 0;

        public event ToolClickEventHandler ToolClick;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;
        /// <summary>
        /// BeforeDisplayCustomizeDialog and BeforeToolbarListDropdown are never raised here,
        /// because this stub shows no customize dialog or toolbar list.
        /// </summary>
        public event BeforeDisplayCustomizeDialogEventHandler BeforeDisplayCustomizeDialog;
        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;

        public void BeginUpdate() => m_updateLevel++;
        public void EndUpdate() { if (m_updateLevel > 0 && --m_updateLevel == 0) RebuildAll(); }
        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();

        internal void RaiseToolClick(ToolClickEventArgs e) => ToolClick?.Invoke(this, e);
        /// <summary>Raises BeforeToolDropdown; true when a handler cancels the drop-down.</summary>
        internal bool RaiseBeforeDropdown(ToolBase tool)
        {
            var e = new BeforeToolDropdownEventArgs(tool);
            // no strip is rebuilt while a menu opens: the opening item stands on one (its tools are read as it fills)
            m_updateLevel++;
            try { BeforeToolDropdown?.Invoke(this, e); }
            finally { m_updateLevel--; }
            return e.Cancel;
        }
        internal void RebuildAll() { foreach (var b in Toolbars) b.Rebuild(); }
        internal void Register(UltraToolbarsDockArea area) { if (!m_areas.Contains(area)) m_areas.Add(area); RebuildAll(); }

        /// <summary>Puts a toolbar's strip into the dock area of its edge (made in the container when there is none), ordered by row.</summary>
        internal void Place(UltraToolbar bar)
        {
            var area = m_areas.FirstOrDefault(a => a.DockedPosition == bar.DockedPosition);
            if (area == null && m_container != null)
            {
                area = new UltraToolbarsDockArea { DockedPosition = bar.DockedPosition };
                m_areas.Add(area);
                area.ToolbarsManager = this;
                m_container.Controls.Add(area);
            }
            if (area == null) return;
            var strip = bar.Strip;
            bool vertical = bar.DockedPosition == DockedPosition.Left || bar.DockedPosition == DockedPosition.Right;
            strip.Dock = vertical ? DockStyle.Left : DockStyle.Top;
            if (strip.Parent != area) area.Controls.Add(strip);
            var order = Toolbars.Where(b => b.Strip?.Parent == area).OrderByDescending(b => b.DockedRow).ThenByDescending(b => b.DockedColumn).ToList();
            for (int i = 0; i < order.Count; i++) area.Controls.SetChildIndex(order[i].Strip, i);
            if (bar.IsMainMenuBar && area.FindForm() is Form f && f.MainMenuStrip == null) f.MainMenuStrip = (MenuStrip)strip;
        }

        /// <summary>Hides the tooltips that the toolbars show.</summary>
        void HideToolTip()
        {
            foreach (var b in Toolbars) if (b.Strip != null && b.Strip.ShowItemToolTips) { b.Strip.ShowItemToolTips = false; b.Strip.ShowItemToolTips = true; }
        }

        /// <summary>Runs the enabled, visible tool whose shortcut is pressed in the manager's window.</summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (m.Msg != 0x100 && m.Msg != 0x104) return false;
            Keys keys = (Keys)(int)(long)m.WParam | Control.ModifierKeys;
            if (keys == Keys.None) return false;
            var tool = Tools.FirstOrDefault(t => t.SharedProps.Shortcut != Shortcut.None && (Keys)t.SharedProps.Shortcut == keys && t.SharedProps.Enabled && t.SharedProps.Visible);
            var form = (m_container ?? m_areas.FirstOrDefault())?.FindForm();
            if (tool == null || form == null || Form.ActiveForm != form) return false;
            tool.PerformClick();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }
    }
}
