// Stand-in for Telerik's tree view (Telerik.Web.UI), written from the project's calls; not the
// vendor's code. The tree renders as nested <ul>/<li>; with CheckBoxes on, each node gets a check
// box that posts the page back, and NodeCheck is raised for every node whose check changed.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeNode
    {
        private readonly RadTreeNodeCollection _nodes;

        public RadTreeNode()
        {
            _nodes = new RadTreeNodeCollection(this);
            Checkable = true;
            Enabled = true;
        }

        public RadTreeNode(string text, string value) : this()
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }

        public string Value { get; set; }

        public bool Checked { get; set; }

        /// <summary>Whether the node shows a check box (when the tree has them).</summary>
        public bool Checkable { get; set; }

        /// <summary>
        /// Saved in view state but never read when rendering: every child is listed, whereas the
        /// vendor's tree hides the children of a node that is not expanded.
        /// </summary>
        public bool Expanded { get; set; }

        public bool Enabled { get; set; }

        public string ImageUrl { get; set; }

        public RadTreeNodeCollection Nodes
        {
            get { return _nodes; }
        }

        /// <summary>The parent node, or null for a root node.</summary>
        public RadTreeNode Parent { get; internal set; }

        /// <summary>Depth of the node: 0 for a root node.</summary>
        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public void CheckChildNodes()
        {
            SetChildNodesChecked(true);
        }

        public void UncheckChildNodes()
        {
            SetChildNodesChecked(false);
        }

        private void SetChildNodesChecked(bool value)
        {
            foreach (RadTreeNode child in Nodes)
            {
                child.Checked = value;
                child.SetChildNodesChecked(value);
            }
        }
    }

    public class RadTreeNodeCollection : Collection<RadTreeNode>
    {
        private readonly RadTreeNode _owner;

        internal RadTreeNodeCollection(RadTreeNode owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, RadTreeNode item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, RadTreeNode item)
        {
            item.Parent = _owner;
            base.SetItem(index, item);
        }
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNodeEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; private set; }
    }

    public delegate void RadTreeNodeEventHandler(object sender, RadTreeNodeEventArgs e);

    public class RadTreeView : WebControl, IPostBackDataHandler
    {
        private readonly RadTreeNodeCollection _nodes = new RadTreeNodeCollection(null);
        private readonly List<RadTreeNode> _changedNodes = new List<RadTreeNode>();

        public RadTreeView() : base(HtmlTextWriterTag.Div)
        {
        }

        public event RadTreeNodeEventHandler NodeCheck;

        public RadTreeNodeCollection Nodes
        {
            get { return _nodes; }
        }

        public bool CheckBoxes
        {
            get { return (bool)(ViewState["CheckBoxes"] ?? false); }
            set { ViewState["CheckBoxes"] = value; }
        }

        /// <summary>Rows to build the nodes from on DataBind (a DataTable, DataView or list).</summary>
        public object DataSource { get; set; }

        /// <summary>Field holding a row's key; it becomes the node's Value.</summary>
        public string DataFieldID { get; set; }

        /// <summary>Field holding the key of the parent row; rows without a found parent are roots.</summary>
        public string DataFieldParentID { get; set; }

        public string DataTextField { get; set; }

        /// <summary>Replaces the nodes with ones built from DataSource, nested by the parent field.</summary>
        public override void DataBind()
        {
            if (DataSource != null)
            {
                BuildNodes();
            }
            base.DataBind();
        }

        private void BuildNodes()
        {
            IEnumerable rows = DataSource is IListSource
                ? ((IListSource)DataSource).GetList()
                : (IEnumerable)DataSource;

            var byId = new Dictionary<string, RadTreeNode>();
            var parentIds = new List<KeyValuePair<RadTreeNode, string>>();
            foreach (object row in rows)
            {
                var node = new RadTreeNode(
                    Convert.ToString(DataBinder.GetPropertyValue(row, DataTextField)),
                    Convert.ToString(DataBinder.GetPropertyValue(row, DataFieldID)));
                byId[node.Value] = node;
                parentIds.Add(new KeyValuePair<RadTreeNode, string>(node,
                    string.IsNullOrEmpty(DataFieldParentID) ? null : Convert.ToString(DataBinder.GetPropertyValue(row, DataFieldParentID))));
            }

            Nodes.Clear();
            foreach (var pair in parentIds)
            {
                RadTreeNode parent;
                if (!string.IsNullOrEmpty(pair.Value) && byId.TryGetValue(pair.Value, out parent) && parent != pair.Key)
                {
                    parent.Nodes.Add(pair.Key);
                }
                else
                {
                    Nodes.Add(pair.Key);
                }
            }
        }

        #region View state: the nodes are kept across postbacks

        private static object SaveNodes(RadTreeNodeCollection nodes)
        {
            var states = new object[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                RadTreeNode n = nodes[i];
                states[i] = new object[] { n.Text, n.Value, n.Checked, n.Checkable, n.Expanded, n.Enabled, n.ImageUrl, SaveNodes(n.Nodes) };
            }
            return states;
        }

        private static void LoadNodes(RadTreeNodeCollection nodes, object[] states)
        {
            nodes.Clear();
            foreach (object[] s in states)
            {
                var n = new RadTreeNode((string)s[0], (string)s[1])
                {
                    Checked = (bool)s[2],
                    Checkable = (bool)s[3],
                    Expanded = (bool)s[4],
                    Enabled = (bool)s[5],
                    ImageUrl = (string)s[6]
                };
                nodes.Add(n);
                LoadNodes(n.Nodes, (object[])s[7]);
            }
        }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), SaveNodes(Nodes));
        }

        protected override void LoadViewState(object savedState)
        {
            var pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            LoadNodes(Nodes, (object[])pair.Second);
        }

        #endregion

        #region Postback: check boxes

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Unchecking every box posts nothing under the tree's name, so the tree asks to be
            // called on the next postback anyway.
            if (CheckBoxes && Page != null)
            {
                Page.RegisterRequiresPostBack(this);
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            _changedNodes.Clear();
            if (!CheckBoxes)
            {
                return false;
            }
            var checkedPaths = new HashSet<string>(postCollection.GetValues(postDataKey) ?? new string[0]);
            CollectChanges(Nodes, "", checkedPaths);
            foreach (RadTreeNode node in _changedNodes)
            {
                node.Checked = !node.Checked;
            }
            return _changedNodes.Count > 0;
        }

        /// <summary>A disabled box posts nothing, so only enabled, checkable nodes are compared.</summary>
        private void CollectChanges(RadTreeNodeCollection nodes, string prefix, HashSet<string> checkedPaths)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                RadTreeNode node = nodes[i];
                string path = prefix + i;
                if (node.Checkable && NodeEnabled(node) && node.Checked != checkedPaths.Contains(path))
                {
                    _changedNodes.Add(node);
                }
                CollectChanges(node.Nodes, path + ":", checkedPaths);
            }
        }

        private bool NodeEnabled(RadTreeNode node)
        {
            for (RadTreeNode n = node; n != null; n = n.Parent)
            {
                if (!n.Enabled)
                {
                    return false;
                }
            }
            return IsEnabled;
        }

        public void RaisePostDataChangedEvent()
        {
            if (NodeCheck == null)
            {
                return;
            }
            foreach (RadTreeNode node in _changedNodes)
            {
                NodeCheck(this, new RadTreeNodeEventArgs(node));
            }
        }

        #endregion

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, Nodes, "");
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection nodes, string prefix)
        {
            if (nodes.Count == 0)
            {
                return;
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            for (int i = 0; i < nodes.Count; i++)
            {
                RadTreeNode node = nodes[i];
                string path = prefix + i;
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (CheckBoxes && node.Checkable)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, path);
                    if (node.Checked)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    }
                    if (!NodeEnabled(node))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                    }
                    else if (NodeCheck != null)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "this.form.submit()");
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                }
                if (!string.IsNullOrEmpty(node.ImageUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(node.ImageUrl));
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(node.Text ?? "");
                writer.RenderEndTag();
                // Children are always shown; the plain list has no client-side collapsing.
                RenderNodes(writer, node.Nodes, path + ":");
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
