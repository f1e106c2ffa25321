/*
 * A node in the tree of entities offered for export. Each node is identified by an
 * ExportEntityNodeKey and holds an ordered list of child nodes. Selection is worked out from the
 * leaves upward: a leaf returns its own flag, and a parent counts as selected only when every
 * child is. AddToSet, RemoveFromSet and InitializeSet recurse through the children, and leaf
 * subclasses override them to act on the set directly. Equality and hashing use the node id string
 * from the key, and sorting uses DisplayName.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.ExportEntity;

namespace CymeVik.Business.ExportEntity
{
    public class ExportEntityBase : IComparable
    {
        private readonly ArrayList _children = new ArrayList();
        private readonly string _name;
        private readonly string _dataExportName;
        private readonly bool _canBeRecoded;
        private readonly short _displayOrder;
        private readonly ExportEntityNodeKey _entityNodeKey;
        private readonly bool _isActive;
        private bool _isSelectable;
        private bool _isSelected;
        /// <summary>
        /// SqlBoolean.Null marks the flag as not yet computed.
        /// </summary>
        private SqlBoolean _hasNonFixedIntervalData = SqlBoolean.Null;

        public bool IsRecodeable
        {
            get { return _canBeRecoded; }
        }

        public VariableGroupCategory Category
        {
            get { return _entityNodeKey.Category; }
        }

        public ArrayList Children
        {
            get { return _children; }
        }

        public short DisplayOrder
        {
            get { return _displayOrder; }
        }

        public ExportEntityNodeKey EntityNodeKey
        {
            get { return _entityNodeKey; }
        }

        /// <summary>
        /// Computed on the first read and cached afterwards, so children added after that read do
        /// not change the result. A non-Interval node gives false unless a subclass overrides this.
        /// An Interval node gives true as soon as any child reports true.
        /// </summary>
        public virtual bool HasNonFixedIntervalData
        {
            get
            {
                if (_hasNonFixedIntervalData.IsNull)
                {
                    _hasNonFixedIntervalData = false;
                    if (Category == VariableGroupCategory.Interval)
                    {
                        foreach (ExportEntityBase ext in _children)
                        {
                            if (ext.HasNonFixedIntervalData == true)
                            {
                                _hasNonFixedIntervalData = true;
                                break;
                            }
                        }
                    }
                }
                return _hasNonFixedIntervalData.Value;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
        }

        /// <summary>
        /// A node with no children returns its own flag. A node with children is selected only when
        /// all of them are.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                if (_children != null && _children.Count == 0)
                    return _isSelected;
                return AreAllChildrenSelected();
            }
        }

        public bool IsSelectable
        {
            get { return _isSelectable; }
            set { _isSelectable = value; }
        }

        public virtual string DisplayName
        {
            get { return _name; }
        }

        public string DataExportName
        {
            get { return _dataExportName; }
        }

        public int EntityId
        {
            get { return _entityNodeKey.EntityId; }
        }

        public EntityType EntityType
        {
            get { return _entityNodeKey.EntityType; }
        }

        public string Name
        {
            get { return _name; }
        }

        public ExportEntityBase(ExportEntityNodeKey nodeKey, string name, string dataExportName,
                                short displayOrder, bool isActive, bool canBeRecoded, bool isSelectable)
        {
            _entityNodeKey = nodeKey;
            _name = name;
            _dataExportName = dataExportName;
            _displayOrder = displayOrder;
            _isActive = isActive;
            _canBeRecoded = canBeRecoded;
            _isSelectable = isSelectable;
        }

        /// <summary>
        /// Uses an empty export name, and makes the node active, not recodeable and not selectable.
        /// </summary>
        public ExportEntityBase(ExportEntityNodeKey nodeKey, string name, short displayOrder)
            : this(nodeKey, name, "", displayOrder, true, false, false)
        {
        }

        /// <summary>
        /// Copies the name, export name and active flag from entity. Recodeable is always false,
        /// and the key, order and selectability come from the arguments.
        /// </summary>
        public ExportEntityBase(ExportEntityBase entity, ExportEntityNodeKey nodeKey, short displayOrder,
                                bool isSelectable)
            : this(nodeKey, entity.Name, entity.DataExportName, displayOrder, entity.IsActive, false, isSelectable)
        {
        }

        /// <summary>
        /// Counts the node itself, so this returns true when the node or any node below it is
        /// selected.
        /// </summary>
        public bool AreAnyChildrenSelected()
        {
            if (IsSelected)
                return true;
            foreach (ExportEntityBase child in Children)
            {
                if (child.AreAnyChildrenSelected())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by leaf subclasses. The stored flag is read only while the node has no children.
        /// </summary>
        protected void SetIsSelected(bool isSelected)
        {
            _isSelected = isSelected;
        }

        private bool AreAllChildrenSelected()
        {
            if (_children == null)
                return false;
            foreach (ExportEntityBase c in _children)
            {
                if (!c.IsSelected)
                    return false;
            }
            return true;
        }

        public virtual void AddToSet(IExportEntitySet set)
        {
            if (Children.Count > 0)
            {
                foreach (ExportEntityBase ext in Children)
                {
                    ext.AddToSet(set);
                }
            }
        }

        /// <summary>
        /// Depth-first search that checks the node before its children and returns the first node
        /// whose id matches, or null.
        /// </summary>
        public ExportEntityBase FindByNodeId(string nodeId)
        {
            if (GetNodeId() == nodeId)
                return this;
            foreach (ExportEntityBase child in _children)
            {
                ExportEntityBase e = child.FindByNodeId(nodeId);
                if (e != null)
                    return e;
            }
            return null;
        }

        public string GetNodeId()
        {
            // The node id is the key's string form, which Equals and GetHashCode also rely on.
            return EntityNodeKey.ToString();
        }

        public virtual void RemoveFromSet(IExportEntitySet set)
        {
            if (Children.Count > 0)
            {
                foreach (ExportEntityBase ext in Children)
                {
                    ext.RemoveFromSet(set);
                }
            }
        }

        public virtual void InitializeSet(IExportEntitySet set)
        {
            if (Children.Count > 0)
            {
                foreach (ExportEntityBase ext in Children)
                {
                    ext.InitializeSet(set);
                }
            }
        }


        #region overrides

        public override bool Equals(object compareObject)
        {
            // compareObject must be an ExportEntityBase. Two nodes are equal when their node ids
            // match, whatever their other fields hold.
            ExportEntityBase ext = (ExportEntityBase)compareObject;
            return GetNodeId() == ext.GetNodeId();
        }

        public override int GetHashCode()
        {
            return GetNodeId().GetHashCode();
        }

        #endregion

        #region IComparable Members
        public virtual int CompareTo(object compareObject)
        {
            ExportEntityBase ext = (ExportEntityBase)compareObject;
            // Orders nodes by the string comparison of DisplayName, which subclasses may override.
            return this.DisplayName.CompareTo(ext.DisplayName);
        }
        #endregion
    }
}
