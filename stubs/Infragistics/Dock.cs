// Stand-in for the control suite's dock manager (namespace Infragistics.Win.UltraWinDock): dock areas
// and group panes holding control panes; each pane's control sits in a real container (the docking
// area and dockable window panels the designer code builds), which closing and showing the pane
// hides and shows, raising PaneHidden/PaneDisplayed. The layout saved and loaded as XML keeps what
// the code reads back: each pane's closed state and size. Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }
    public enum ChildPaneStyle { Default, HorizontalSplit, VerticalSplit, TabGroup, SlidingGroup }
    public enum DockChangeType { Docked, Floated, MoveToGroup, Pinned, Unpinned, Closed }
    public enum PaneDoubleClickAction { Default, None, ToggleDockedState }
    public enum DragWindowStyle { Default, Outline, OutlineSolid, LayeredWindow }
    public enum DockAreaLayoutStyle { Default, FillContainer, MaintainTabGroups }

    /// <summary>Localized strings of the dock manager's buttons.</summary>
    public static class Resources
    {
        public static class Customizer
        {
            internal static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
            /// <summary>
            /// Only stores the string, and nothing in this stub reads it back; the library shows
            /// customized strings on its dock manager's buttons.
            /// </summary>
            public static void SetCustomizedString(string name, string value) => Strings[name] = value;
        }
    }

    /// <summary>
    /// This stub only stores these settings and applies none of them, so closing, floating,
    /// docking, pinning and captions are never allowed or blocked by them, unlike the library,
    /// which applies them to its panes.
    /// </summary>
    public class PaneSettings
    {
        public DefaultableBoolean AllowDockAsTab { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowClose { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDragging { get; set; }
        public DefaultableBoolean AllowMinimize { get; set; }
        public DefaultableBoolean AllowPin { get; set; }
        public DefaultableBoolean ShowCaption { get; set; }
        public PaneDoubleClickAction DoubleClickAction { get; set; }
        public int PaddingTop { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance CaptionAppearance { get; set; } = new Appearance();
    }
    public class GroupSettings { public UltraWinTabs.TabSizing TabSizing { get; set; } }

    public abstract class DockablePaneBase
    {
        protected DockablePaneBase(Guid id) { Id = id; }
        internal Guid Id { get; }
        public string Key { get; set; }
        public string Text { get; set; }
        public Size Size { get; set; }
        public PaneSettings Settings { get; } = new PaneSettings();
        public DockableGroupPane Parent { get; internal set; }
        /// <summary>The dock area this pane belongs to.</summary>
        public DockAreaPane DockAreaPane => this as DockAreaPane ?? Parent?.DockAreaPane;
        internal UltraDockManager Manager => DockAreaPane?.Owner;
        internal abstract IEnumerable<DockableControlPane> ControlPanes();
    }

    public class DockablePanesCollection : IEnumerable<DockablePaneBase>
    {
        readonly List<DockablePaneBase> m_panes = new List<DockablePaneBase>();
        readonly DockableGroupPane m_owner;
        internal DockablePanesCollection(DockableGroupPane owner) { m_owner = owner; }
        public int Count => m_panes.Count;
        public DockablePaneBase this[int index] => m_panes[index];
        public void Add(DockablePaneBase pane) { pane.Parent = m_owner; m_panes.Add(pane); }
        public void AddRange(DockablePaneBase[] panes) { foreach (var p in panes) Add(p); }
        public IEnumerator<DockablePaneBase> GetEnumerator() => m_panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DockableGroupPane : DockablePaneBase
    {
        public DockableGroupPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { Panes = new DockablePanesCollection(this); }
        protected DockableGroupPane(Guid id) : base(id) { Panes = new DockablePanesCollection(this); }
        public DockablePanesCollection Panes { get; }
        public ChildPaneStyle ChildPaneStyle { get; set; }
        public int SelectedTabIndex { get; set; }
        public bool Contains(DockablePaneBase pane, bool recursive) =>
            Panes.Any(p => p == pane || recursive && p is DockableGroupPane g && g.Contains(pane, true));
        internal override IEnumerable<DockableControlPane> ControlPanes() => Panes.SelectMany(p => p.ControlPanes());
    }

    public class DockAreaPane : DockableGroupPane
    {
        public DockAreaPane(DockedLocation location, Guid id) : base(id) { DockedLocation = location; }
        public DockedLocation DockedLocation { get; set; }
        public Guid DockedBefore { get; set; }
        public Point FloatingLocation { get; set; }
        public Size UnfilledSize { get; set; }
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
        internal UltraDockManager Owner;
    }

    /// <summary>A pane hosting one control; closing it hides the window it sits in.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        bool m_closed;
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { }
        public Control Control { get; set; }
        public Size MinimumSize { get; set; }
        public Rectangle OriginalControlBounds { get; set; }
        public bool Closed
        {
            get => m_closed;
            set
            {
                bool changed = m_closed != value;
                m_closed = value;
                Apply();
                if (changed) Manager?.RaisePaneChanged(this, value);
            }
        }
        public void Close() => Closed = true;
        public void Activate()
        {
            Closed = false;
            Host?.BringToFront();
            Control?.Focus();
        }
        /// <summary>The container that shows the pane: the control's dockable window, or the control.</summary>
        internal Control Host => Control?.Parent is DockableWindow w ? (Control)w : Control;
        internal void Apply()
        {
            var host = Host;
            if (host == null) return;
            host.Visible = !m_closed;
            if (host.Parent is WindowDockingArea area)
                area.Visible = area.Controls.Cast<Control>().Any(c => !(c is DockableWindow w) || w.Controls.Cast<Control>().Any(cc => Pane(cc) == null || !Pane(cc).Closed));
        }
        DockableControlPane Pane(Control c) => Manager?.ControlPanes.FirstOrDefault(p => p.Control == c);
        internal override IEnumerable<DockableControlPane> ControlPanes() { yield return this; }
    }

    public class DockAreasCollection : IEnumerable<DockAreaPane>
    {
        readonly List<DockAreaPane> m_areas = new List<DockAreaPane>();
        readonly UltraDockManager m_mgr;
        internal DockAreasCollection(UltraDockManager mgr) { m_mgr = mgr; }
        public int Count => m_areas.Count;
        public DockAreaPane this[int index] => m_areas[index];
        public void Add(DockAreaPane area) { area.Owner = m_mgr; m_areas.Add(area); }
        public void AddRange(DockAreaPane[] areas) { foreach (var a in areas) Add(a); }
        public IEnumerator<DockAreaPane> GetEnumerator() => m_areas.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ControlPanesCollection : IEnumerable<DockableControlPane>
    {
        readonly UltraDockManager m_mgr;
        internal ControlPanesCollection(UltraDockManager mgr) { m_mgr = mgr; }
        List<DockableControlPane> All => m_mgr.DockAreas.SelectMany(a => a.ControlPanes()).ToList();
        public int Count => All.Count;
        public DockableControlPane this[int index] => All[index];
        public DockableControlPane this[string key] => All.FirstOrDefault(p => p.Key == key) ?? throw new KeyNotFoundException("Pane not found: " + key);
        public DockableControlPane this[Control control] => All.FirstOrDefault(p => p.Control == control);
        public bool Exists(string key) => All.Any(p => p.Key == key);
        public IEnumerator<DockableControlPane> GetEnumerator() => All.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PaneEventArgs : EventArgs
    {
        public PaneEventArgs(DockablePaneBase pane) { Pane = pane; }
        public DockablePaneBase Pane { get; }
    }
    public class PaneDisplayedEventArgs : EventArgs
    {
        public PaneDisplayedEventArgs(DockableControlPane pane) { Pane = pane; }
        public DockableControlPane Pane { get; }
    }
    public class PaneHiddenEventArgs : EventArgs
    {
        public PaneHiddenEventArgs(DockableControlPane pane) { Pane = pane; }
        public DockableControlPane Pane { get; }
    }
    public class BeforeDockChangeEventArgs : CancelEventArgs
    {
        public BeforeDockChangeEventArgs(DockablePaneBase pane, DockableGroupPane parent, DockChangeType changeType, DockedLocation newLocation)
        { Pane = pane; Parent = parent; ChangeType = changeType; NewDockedLocation = newLocation; }
        public DockablePaneBase Pane { get; }
        public DockableGroupPane Parent { get; }
        public DockChangeType ChangeType { get; }
        public DockedLocation NewDockedLocation { get; }
    }
    public delegate void PaneEventHandler(object sender, PaneEventArgs e);
    public delegate void PaneDisplayedEventHandler(object sender, PaneDisplayedEventArgs e);
    public delegate void PaneHiddenEventHandler(object sender, PaneHiddenEventArgs e);
    public delegate void BeforeDockChangeEventHandler(object sender, BeforeDockChangeEventArgs e);

    /// <summary>The panels that the designer code builds around the docked controls.</summary>
    public class DockContainer : Panel { public UltraDockManager Owner { get; set; } }
    /// <summary>
    /// A dock area's container: the windows of its open panes stand one below the other in pane order and share its
    /// height in the proportion of the panes' sizes, each at least its minimum height where the area has room; the last
    /// takes what is left. A closed pane's window is hidden and takes no room.
    /// </summary>
    public class WindowDockingArea : DockContainer
    {
        bool m_arranging;
        protected override void OnLayout(LayoutEventArgs e)
        {
            var panes = Owner == null || m_arranging ? null : Owner.ControlPanes.Where(p => p.Host?.Parent == this && !p.Closed).ToList();
            if (panes?.Count > 0)
            {
                m_arranging = true;
                Rectangle area = DisplayRectangle;
                int weights = panes.Sum(p => Math.Max(1, p.Size.Height)), top = area.Top;
                for (int i = 0; i < panes.Count; i++)
                {
                    int share = area.Height * Math.Max(1, panes[i].Size.Height) / weights, room = area.Bottom - top;
                    int height = i == panes.Count - 1 ? room : Math.Min(Math.Max(panes[i].MinimumSize.Height, share), room - panes.Skip(i + 1).Sum(p => p.MinimumSize.Height));
                    panes[i].Host.SetBounds(area.Left, top, area.Width, Math.Max(0, height));
                    top += Math.Max(0, height);
                }
                m_arranging = false;
            }
            base.OnLayout(e);
        }
    }
    public class DockableWindow : DockContainer { }
    public class UnpinnedTabArea : DockContainer { public UnpinnedTabArea() { Size = Size.Empty; } }
    public class AutoHideControl : DockContainer { public AutoHideControl() { Size = Size.Empty; Visible = false; } }

    public class UltraDockManager : Component, ISupportInitialize, ISupportStyling
    {
        public UltraDockManager() { DockAreas = new DockAreasCollection(this); ControlPanes = new ControlPanesCollection(this); }
        public UltraDockManager(IContainer container) : this() { container?.Add(this); }

        public DockAreasCollection DockAreas { get; }
        public ControlPanesCollection ControlPanes { get; }
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
        public GroupSettings DefaultGroupSettings { get; } = new GroupSettings();
        public Control HostControl { get; set; }
        public UIElementBorderStyle BorderStyleUnpinnedTabArea { get; set; }
        public bool CompressUnpinnedTabs { get; set; }
        public DragWindowStyle DragWindowStyle { get; set; }
        public DockAreaLayoutStyle LayoutStyle { get; set; }
        public int SplitterBarWidth { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }

        /// <summary>
        /// This stub never raises AfterDockChange or BeforeDockChange, because its panes never
        /// dock, float, move or pin; the library raises them around such changes.
        /// </summary>
        public event PaneEventHandler AfterDockChange;
        public event BeforeDockChangeEventHandler BeforeDockChange;
        public event PaneDisplayedEventHandler PaneDisplayed;
        public event PaneHiddenEventHandler PaneHidden;

        internal void RaisePaneChanged(DockableControlPane pane, bool closed)
        {
            if (closed) PaneHidden?.Invoke(this, new PaneHiddenEventArgs(pane));
            else PaneDisplayed?.Invoke(this, new PaneDisplayedEventArgs(pane));
        }

        void ISupportInitialize.BeginInit() { }
        /// <summary>Docks the areas' containers that the designer left undocked, then applies the panes' states.</summary>
        void ISupportInitialize.EndInit()
        {
            var docked = DockAreas.Where(a => a.DockedLocation != DockedLocation.Floating).ToList();
            bool hasFill = HostControl != null && HostControl.Controls.Cast<Control>().Any(c => c.Dock == DockStyle.Fill && c.Visible);
            foreach (var area in docked)
            {
                var container = area.ControlPanes().Select(p => p.Host?.Parent).OfType<WindowDockingArea>().FirstOrDefault();
                if (container == null || container.Dock != DockStyle.None) continue;
                bool fill = !hasFill && area == docked.Last();
                container.Dock = fill ? DockStyle.Fill : (DockStyle)Enum.Parse(typeof(DockStyle), area.DockedLocation.ToString().Substring(6));
                if (!fill) container.Size = area.Size;
            }
            foreach (var p in ControlPanes) { if (p.Control != null && p.Control.Dock == DockStyle.None) p.Control.Dock = DockStyle.Fill; p.Apply(); }
        }

        /// <summary>Writes each control pane's closed state and size, in pane order.</summary>
        public void SaveAsXML(Stream stream)
        {
            // Only each control pane's closed state and size are written. The library's saved
            // layout also keeps dock areas, groups, floating and pinned states, which this stub
            // neither saves nor restores.
            var doc = new XElement("DockLayout", ControlPanes.Select((p, i) => new XElement("Pane",
                new XAttribute("Index", i), new XAttribute("Key", p.Key ?? ""), new XAttribute("Closed", p.Closed),
                new XAttribute("Width", p.Size.Width), new XAttribute("Height", p.Size.Height))));
            stream.SetLength(0);
            doc.Save(stream);
            stream.Flush();
        }

        /// <summary>Restores the closed state and size of each pane saved by SaveAsXML (matched by key, else by position).</summary>
        public void LoadFromXML(Stream stream)
        {
            var doc = XDocument.Load(stream);
            if (doc.Root?.Name != "DockLayout") throw new InvalidDataException("Not a dock layout.");
            var panes = ControlPanes.ToList();
            foreach (var e in doc.Root.Elements("Pane"))
            {
                string key = (string)e.Attribute("Key");
                int index = (int)e.Attribute("Index");
                var pane = panes.FirstOrDefault(p => !string.IsNullOrEmpty(key) && p.Key == key) ?? (index < panes.Count ? panes[index] : null);
                if (pane == null) continue;
                pane.Size = new Size((int)e.Attribute("Width"), (int)e.Attribute("Height"));
                pane.Closed = (bool)e.Attribute("Closed");
            }
        }
    }
}
