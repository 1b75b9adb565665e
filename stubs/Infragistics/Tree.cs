// Stand-in for the control suite's tree (namespace Infragistics.Win.UltraWinTree), built on
// System.Windows.Forms.TreeView: keyed nodes with text, images, colours, enabled and visible
// states, expansion indicators for nodes whose children load on expand, sorting, selection and
// the select/expand/collapse events. Written from the callers in this tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Imitates the control suite's tree on top of a WinForms TreeView: each UltraTreeNode wraps a
    /// TreeNode whose Tag points back to it, and the keyed node collections copy their visible
    /// members into the TreeView's own nodes. Settings are looked up first on the node's override,
    /// then on its level's override, then on the tree's, for expansion indicators and appearance;
    /// sorting reads only the tree's override. A child-less node that should show an indicator
    /// carries an untagged placeholder TreeNode, and the TreeView's select, expand and collapse
    /// events are raised again with the wrapped nodes.
    /// </summary>
    public enum SelectType { Default, None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }
    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
    public enum NodeDoubleClickAction { Default, None, ToggleExpansion }
    public enum NodeConnectorStyle { Default, None, Dotted, Solid }
    public enum SortType { Default, None, Ascending, Descending }

    public class Override
    {
        ShowExpansionIndicator m_indicator;
        internal event Action Changed;
        /// <summary>
        /// SelectionType, Multiline, HotTracking and NodeDoubleClickAction are only stored here.
        /// Selection stays single because it follows the TreeView's one SelectedNode, so Extended
        /// does not give the multi-node selection it gives in the real control.
        /// </summary>
        public SelectType SelectionType { get; set; }
        public ShowExpansionIndicator ShowExpansionIndicator { get => m_indicator; set { m_indicator = value; Changed?.Invoke(); } }
        public DefaultableBoolean Multiline { get; set; }
        public DefaultableBoolean HotTracking { get; set; }
        public NodeDoubleClickAction NodeDoubleClickAction { get; set; }
        public SortType Sort { get; set; }
        public IComparer SortComparer { get; set; }
        public Appearance NodeAppearance { get; set; } = new Appearance();
        public Appearance SelectedNodeAppearance { get; set; } = new Appearance();
    }

    public class NodeLevelOverridesCollection
    {
        readonly Dictionary<int, Override> m_levels = new Dictionary<int, Override>();
        internal Action Changed;
        public Override this[int level]
        {
            get
            {
                if (m_levels.TryGetValue(level, out var o)) return o;
                o = m_levels[level] = new Override();
                o.Changed += () => Changed?.Invoke();
                return o;
            }
        }
        internal Override Find(int level) => m_levels.TryGetValue(level, out var o) ? o : null;
    }

    public class UltraTreeNode
    {
        internal readonly TreeNode TN = new TreeNode();
        internal TreeNodesCollection Collection;
        bool m_visible = true, m_expanded, m_enabled = true;

        public UltraTreeNode() : this(null, null) { }
        public UltraTreeNode(string key) : this(key, null) { }
        public UltraTreeNode(string key, string text)
        {
            Key = key;
            TN.Text = text ?? "";
            TN.Tag = this;
            Nodes = new TreeNodesCollection(this);
            Override = new Override();
        }

        public string Key { get; set; }
        public virtual string Text { get => TN.Text; set => TN.Text = value ?? ""; }
        public object Tag { get; set; }
        public TreeNodesCollection Nodes { get; }
        /// <summary>Images shown before the node's text, in order.</summary>
        public List<object> LeftImages { get; } = new List<object>();
        public UltraTreeNode Parent => Collection?.Owner;
        public UltraTree Control => Collection?.Tree;
        Override m_override;
        public Override Override
        {
            get => m_override;
            set { if (m_override != null) m_override.Changed -= UpdatePlaceholder; m_override = value ?? new Override(); m_override.Changed += UpdatePlaceholder; UpdatePlaceholder(); }
        }
        public bool Disposed { get; private set; }
        public bool HasNodes => Nodes.Count > 0;
        public int Index => Collection?.IndexOf(this) ?? -1;
        public int Level => Parent == null ? 0 : Parent.Level + 1;
        public bool IsRootLevelNode => Parent == null;
        public UltraTreeNode RootNode => Parent == null ? this : Parent.RootNode;
        public bool IsSelectable => m_enabled && m_visible && (Parent == null || Parent.Expanded);
        public bool Enabled { get => m_enabled; set { m_enabled = value; Control?.Invalidate(); } }

        public virtual bool Visible
        {
            get => m_visible;
            set
            {
                if (m_visible == value) return;
                m_visible = value;
                Collection?.Show(this);
            }
        }
        public bool Expanded
        {
            get => TN.TreeView != null ? TN.IsExpanded : m_expanded;
            set
            {
                m_expanded = value;
                if (TN.TreeView == null) return;
                UpdatePlaceholder();
                if (value) TN.Expand(); else TN.Collapse();
            }
        }
        public bool Selected
        {
            get => Control != null && Control.SelectedNodes.Contains(this);
            set
            {
                var tree = Control;
                if (tree == null) return;
                if (value) tree.Select(this);
                else if (tree.SelectedNodes.Contains(this)) tree.SelectedNodes.Clear();
            }
        }

        public void Remove() => Collection?.Remove(this);
        public bool IsAncestorOf(UltraTreeNode node) { for (var p = node?.Parent; p != null; p = p.Parent) if (p == this) return true; return false; }
        public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
        public void BringIntoView() => TN.EnsureVisible();

        /// <summary>The expansion indicator setting that applies: the node's, its level's or the tree's.</summary>
        internal ShowExpansionIndicator ResolvedIndicator()
        {
            if (Override.ShowExpansionIndicator != ShowExpansionIndicator.Default) return Override.ShowExpansionIndicator;
            var lvl = Control?.NodeLevelOverrides.Find(Level);
            if (lvl != null && lvl.ShowExpansionIndicator != ShowExpansionIndicator.Default) return lvl.ShowExpansionIndicator;
            return Control?.Override.ShowExpansionIndicator ?? ShowExpansionIndicator.Default;
        }
        internal T Resolve<T>(Func<Override, T> pick, Func<T, bool> isSet)
        {
            foreach (var o in new[] { Override, Control?.NodeLevelOverrides.Find(Level), Control?.Override })
                if (o != null && isSet(pick(o))) return pick(o);
            return default(T);
        }

        /// <summary>A child-less node that shows an expansion indicator gets a placeholder child until it expands.</summary>
        internal void UpdatePlaceholder()
        {
            if (Nodes == null) return;
            bool hasPlaceholder = TN.Nodes.Count == 1 && TN.Nodes[0].Tag == null;
            var ind = ResolvedIndicator();
            bool want = Nodes.Count == 0 && (ind == ShowExpansionIndicator.Always || ind == ShowExpansionIndicator.CheckOnExpand);
            if (want && TN.Nodes.Count == 0) TN.Nodes.Add(new TreeNode());
            else if (!want && hasPlaceholder) TN.Nodes.RemoveAt(0);
        }

        internal void Attached()
        {
            Disposed = false;
            UpdatePlaceholder();
            foreach (var n in Nodes) n.Attached();
            if (m_expanded && TN.TreeView != null) TN.Expand();
        }
        internal void RefreshPlaceholders()
        {
            UpdatePlaceholder();
            foreach (var n in Nodes) n.RefreshPlaceholders();
        }

        internal void Detached() { Disposed = true; }
        public override string ToString() => Text;
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();
        readonly UltraTree m_tree;
        internal TreeNodesCollection(UltraTree tree) { m_tree = tree; }
        internal TreeNodesCollection(UltraTreeNode owner) { Owner = owner; }
        internal UltraTreeNode Owner { get; }
        internal UltraTree Tree => m_tree ?? Owner?.Control;
        public UltraTree Control => Tree;
        TreeNodeCollection Target => m_tree != null ? m_tree.BaseNodes : Owner.TN.Nodes;
        public object SyncRoot => m_nodes;
        public int Count => m_nodes.Count;
        public UltraTreeNode this[int index] => m_nodes[index];
        public UltraTreeNode this[string key] => m_nodes.FirstOrDefault(n => n.Key == key) ?? throw new ArgumentException("Key not found: " + key);
        public bool Exists(string key) => m_nodes.Any(n => n.Key == key);
        public bool Contains(UltraTreeNode node) => m_nodes.Contains(node);
        public int IndexOf(UltraTreeNode node) => m_nodes.IndexOf(node);

        public UltraTreeNode Add(string key) => Add(key, key);
        public UltraTreeNode Add(string key, string text) { var n = new UltraTreeNode(key, text); Add(n); return n; }
        public void Add(UltraTreeNode node) => Insert(m_nodes.Count, node);
        public void AddRange(UltraTreeNode[] nodes) { foreach (var n in nodes) Add(n); }
        public void Insert(int index, UltraTreeNode node)
        {
            node.Collection?.Remove(node);
            node.Collection = this;
            m_nodes.Insert(index, node);
            if (Owner != null && Owner.TN.Nodes.Count == 1 && Owner.TN.Nodes[0].Tag == null) Owner.TN.Nodes.RemoveAt(0);
            if (node.Visible) Target.Insert(VisibleIndex(node), node.TN);
            if (Tree != null) node.Attached();
        }
        public void Remove(UltraTreeNode node)
        {
            if (!m_nodes.Remove(node)) return;
            Tree?.SelectedNodes.Remove(node);
            if (node.TN.Parent != null || node.TN.TreeView != null) node.TN.Remove();
            node.Collection = null;
            node.Detached();
            Owner?.UpdatePlaceholder();
        }
        public void RemoveAt(int index) => Remove(m_nodes[index]);
        public void Clear() { foreach (var n in m_nodes.ToList()) Remove(n); }

        int VisibleIndex(UltraTreeNode node) => m_nodes.TakeWhile(n => n != node).Count(n => n.Visible);
        internal void Show(UltraTreeNode node)
        {
            if (node.Visible && node.TN.Parent == null && node.TN.TreeView == null) Target.Insert(VisibleIndex(node), node.TN);
            else if (!node.Visible && (node.TN.Parent != null || node.TN.TreeView != null)) node.TN.Remove();
        }

        public IEnumerator<UltraTreeNode> GetEnumerator() => m_nodes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();
        readonly UltraTree m_tree;
        internal SelectedNodesCollection(UltraTree tree) { m_tree = tree; }
        public int Count => m_nodes.Count;
        public UltraTreeNode this[int index] => m_nodes[index];
        public bool Contains(UltraTreeNode node) => m_nodes.Contains(node);
        public void AddRange(UltraTreeNode[] nodes, bool clearExisting)
        {
            if (clearExisting) m_nodes.Clear();
            foreach (var n in nodes) if (!m_nodes.Contains(n)) m_nodes.Add(n);
            if (m_tree != null && nodes.Length > 0) m_tree.Select(nodes[nodes.Length - 1]);
        }
        public void Clear() { m_nodes.Clear(); if (m_tree != null) m_tree.ClearSelection(); }
        internal void Set(UltraTreeNode node) { m_nodes.Clear(); if (node != null) m_nodes.Add(node); }
        internal void Remove(UltraTreeNode node) => m_nodes.Remove(node);
        public IEnumerator<UltraTreeNode> GetEnumerator() => m_nodes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }
    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }
    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    /// <summary>The tree: a TreeView whose nodes are the keyed UltraTreeNodes.</summary>
    public class UltraTree : TreeView, ISupportStyling, ISupportInitialize
    {
        const int ImageSize = 16;
        bool m_selecting;
        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(this);
            SelectedNodes = new SelectedNodesCollection(this);
            Override = new Override();
            NodeLevelOverrides.Changed = RefreshPlaceholders;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            var blank = new ImageList { ImageSize = new Size(ImageSize, ImageSize) };
            blank.Images.Add(new Bitmap(ImageSize, ImageSize));
            ImageList = blank;
            HideSelection = false;
        }

        public new TreeNodesCollection Nodes { get; }
        internal TreeNodeCollection BaseNodes => base.Nodes;
        public SelectedNodesCollection SelectedNodes { get; }
        Override m_override;
        public Override Override
        {
            get => m_override;
            set { if (m_override != null) m_override.Changed -= RefreshPlaceholders; m_override = value ?? new Override(); m_override.Changed += RefreshPlaceholders; RefreshPlaceholders(); }
        }
        public NodeLevelOverridesCollection NodeLevelOverrides { get; } = new NodeLevelOverridesCollection();
        void RefreshPlaceholders() { foreach (var n in Nodes) n.RefreshPlaceholders(); }
        /// <summary>
        /// Only None and Dotted keep their value: Solid turns on the TreeView's one line style and
        /// reads back as Dotted, whereas the real property returns the value that was set.
        /// </summary>
        public NodeConnectorStyle NodeConnectorStyle { get => ShowLines ? NodeConnectorStyle.Dotted : NodeConnectorStyle.None; set => ShowLines = value != NodeConnectorStyle.None; }
        /// <summary>
        /// Every value other than None becomes a single-line border and reads back as Solid, so
        /// other border styles do not keep their value as they do in the real control.
        /// </summary>
        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid;
            set => base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        /// <summary>
        /// DrawsFocusRect and the styling properties below are only stored and have no effect here,
        /// while in the real control they govern the focus rectangle and application styling.
        /// </summary>
        public DefaultableBoolean DrawsFocusRect { get; set; }
        public bool ActivateNodeOnRightClick { get; set; }
        public string StyleLibraryName { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }

        public UltraTreeNode ActiveNode
        {
            get => base.SelectedNode?.Tag as UltraTreeNode;
            set { if (value == null) ClearSelection(); else Select(value); }
        }

        public new event BeforeNodeSelectEventHandler BeforeSelect;
        public new event AfterNodeSelectEventHandler AfterSelect;
        public new event BeforeNodeChangedEventHandler BeforeExpand;
        public new event BeforeNodeChangedEventHandler BeforeCollapse;
        public new event AfterNodeChangedEventHandler AfterExpand;
        public new event AfterNodeChangedEventHandler AfterCollapse;

        public UltraTreeNode GetNodeByKey(string key) => Find(Nodes, key);
        static UltraTreeNode Find(TreeNodesCollection nodes, string key)
        {
            foreach (var n in nodes)
            {
                if (n.Key == key) return n;
                var c = Find(n.Nodes, key);
                if (c != null) return c;
            }
            return null;
        }
        public UltraTreeNode GetNodeFromPoint(Point p) => GetNodeAt(p)?.Tag as UltraTreeNode;
        public UltraTreeNode GetNodeFromPoint(int x, int y) => GetNodeFromPoint(new Point(x, y));

        /// <summary>Sorts again; the tree sorts all its levels at once, so the nodes given stand for all.</summary>
        public void RefreshSort(TreeNodesCollection nodes, bool recursive) => RefreshSort();

        /// <summary>Sorts the nodes with the override's comparer (or by text) when sorting is switched on.</summary>
        public void RefreshSort()
        {
            if (Override.Sort != SortType.Ascending && Override.Sort != SortType.Descending) return;
            int sign = Override.Sort == SortType.Descending ? -1 : 1;
            var cmp = Override.SortComparer;
            TreeViewNodeSorter = Comparer<object>.Create((a, b) =>
            {
                var x = ((TreeNode)a).Tag as UltraTreeNode; var y = ((TreeNode)b).Tag as UltraTreeNode;
                if (x == null || y == null) return 0;
                return sign * (cmp != null ? cmp.Compare(x, y) : string.Compare(x.Text, y.Text, StringComparison.CurrentCulture));
            });
            var sel = base.SelectedNode;
            Sort();
            base.SelectedNode = sel;
        }

        internal void Select(UltraTreeNode node)
        {
            if (node.TN.TreeView == this) base.SelectedNode = node.TN;
            else SelectedNodes.Set(node);
        }
        internal void ClearSelection()
        {
            SelectedNodes.Set(null);
            m_selecting = true;
            try { base.SelectedNode = null; } finally { m_selecting = false; }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (m_selecting || !(e.Node?.Tag is UltraTreeNode node)) return;
            if (!node.Enabled) { e.Cancel = true; return; }
            var next = new SelectedNodesCollection(null);
            next.AddRange(new[] { node }, true);
            var be = new BeforeSelectEventArgs(next);
            BeforeSelect?.Invoke(this, be);
            e.Cancel = be.Cancel;
        }
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (m_selecting) return;
            SelectedNodes.Set(e.Node?.Tag as UltraTreeNode);
            OnAfterSelect(new SelectEventArgs(SelectedNodes));
        }
        protected virtual void OnAfterSelect(SelectEventArgs e) => AfterSelect?.Invoke(this, e);

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!(e.Node.Tag is UltraTreeNode node)) return;
            var ce = new CancelableNodeEventArgs(node);
            BeforeExpand?.Invoke(this, ce);
            e.Cancel = ce.Cancel;
            if (!e.Cancel && node.Nodes.Count == 0 && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                e.Node.Nodes.RemoveAt(0);
                if (node.ResolvedIndicator() == ShowExpansionIndicator.Always) e.Node.Nodes.Add(new TreeNode());
                else e.Cancel = true;
            }
        }
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node.Tag is UltraTreeNode node) AfterExpand?.Invoke(this, new NodeEventArgs(node));
        }
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            if (!(e.Node.Tag is UltraTreeNode node)) return;
            var ce = new CancelableNodeEventArgs(node);
            BeforeCollapse?.Invoke(this, ce);
            e.Cancel = ce.Cancel;
        }
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (e.Node.Tag is UltraTreeNode node) AfterCollapse?.Invoke(this, new NodeEventArgs(node));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ActivateNodeOnRightClick && GetNodeAt(e.Location) is TreeNode tn) base.SelectedNode = tn;
            base.OnMouseDown(e);
        }

        /// <summary>Draws the node's image, text colour and font from the overrides that apply to it.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (!(e.Node.Tag is UltraTreeNode node) || e.Bounds.IsEmpty) { e.DrawDefault = true; base.OnDrawNode(e); return; }
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            var img = node.Resolve(o => o.NodeAppearance.Image, i => i != null) as Image;
            Color fore = !node.Enabled ? node.Resolve(o => o.NodeAppearance.ForeColorDisabled, c => !c.IsEmpty) : node.Resolve(o => o.NodeAppearance.ForeColor, c => !c.IsEmpty);
            if (!node.Enabled && fore.IsEmpty) fore = SystemColors.GrayText;
            if (fore.IsEmpty) fore = ForeColor;
            Color back = BackColor;
            if (selected && (Focused || !HideSelection))
            {
                Color sb = node.Resolve(o => o.SelectedNodeAppearance.BackColor, c => !c.IsEmpty), sf = node.Resolve(o => o.SelectedNodeAppearance.ForeColor, c => !c.IsEmpty);
                back = sb.IsEmpty ? SystemColors.Highlight : sb;
                fore = sf.IsEmpty ? SystemColors.HighlightText : sf;
            }
            var fd = node.Resolve(o => o.NodeAppearance.FontData, f => f.Bold != DefaultableBoolean.Default || f.Underline != DefaultableBoolean.Default || f.Italic != DefaultableBoolean.Default);
            Font font = fd?.Apply(Font) ?? Font;
            Size ts = TextRenderer.MeasureText(e.Graphics, node.Text, font);
            var textRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(e.Bounds.Width, ts.Width + 2), e.Bounds.Height);
            using (var b = new SolidBrush(back)) e.Graphics.FillRectangle(b, textRect);
            TextRenderer.DrawText(e.Graphics, node.Text, font, textRect, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            if (img != null) e.Graphics.DrawImage(img, new Rectangle(e.Bounds.X - ImageSize - 3, e.Bounds.Y + (e.Bounds.Height - ImageSize) / 2, ImageSize, ImageSize));
            if (!ReferenceEquals(font, Font)) font.Dispose();
        }
    }
}
