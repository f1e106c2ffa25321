/*
 * Builds a tree of row groupings for aggregations. Each node below the root stands for one
 * grouping value, so a path from the root spells out a full grouping, and any node on it can carry
 * the Aggregation for that path. CreateRootNode walks each aggregation's row grouping, creating or
 * reusing children by value equality. It can also insert a node named after the data view item so
 * that item-level values nest under it. FindNode later walks the same tree to locate a grouping's
 * node, using ParentCount as the depth that indexes grouping values.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Tables.Processors
{
    public class AggregationGroupingTreeNode
    {
        private readonly List<AggregationGroupingTreeNode> _children
            = new List<AggregationGroupingTreeNode>();

        /// <summary>
        /// Null for the root, and Name then returns an empty string.
        /// </summary>
        private readonly GroupByOutputVariableValue _groupingValue;

        /// <summary>
        /// Set by Add; null marks the root.
        /// </summary>
        private AggregationGroupingTreeNode _parent;

        public AggregationGroupingTreeNode()
        {
            
        }

        public AggregationGroupingTreeNode(GroupByOutputVariableValue groupingValue)
        {
            _groupingValue = groupingValue;
        }

        /// <summary>
        /// Marks a node inserted for a data view item rather than for a grouping value.
        /// </summary>
        public bool IsDataViewItemGroup { get; set; }

        /// <summary>
        /// True when an ancestor, not the node itself, is a data view item group. The walk stops at
        /// the first marked node, so a marked node returns false.
        /// </summary>
        public bool IsItemLevelGroup
        {
            get
            {
                for (var node = this; node != null; node = node.Parent)
                {
                    if (node.IsDataViewItemGroup)
                    {
                        return node != this;
                    }
                }

                return false;
            }
        }

        public Aggregation Aggregation { get; set; }

        public List<AggregationGroupingTreeNode> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Follows only the first child at each level until it reaches a node with an Aggregation.
        /// Returns null if that path has none.
        /// </summary>
        public Aggregation FirstChildAggregation
        {
            get
            {
                if (Aggregation != null)
                {
                    return Aggregation;
                }

                if (_children.Count > 0)
                {
                    return _children[0].FirstChildAggregation;
                }

                return null;
            }
        }

        public string Name
        {
            get
            {
                if (_groupingValue == null)
                {
                    return "";
                }

                return _groupingValue.DisplayValue;
            }
        }

        /// <summary>
        /// Depth with the root at -1: a child of the root is 0 and its child is 1, so ParentCount
        /// indexes grouping.Values.
        /// </summary>
        public int ParentCount
        {
            get
            {
                var count = -1;
                for (var node = _parent; node != null; node = node.Parent)
                {
                    count++;
                }

                return count;
            }
        }

        private GroupByOutputVariableValue GroupingValue
        {
            get { return _groupingValue; }
        }

        private AggregationGroupingTreeNode Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Setting the parent link here is what ParentCount, IsItemLevelGroup and
        /// CreateOrFindBranch rely on to walk upward.
        /// </summary>
        public void Add(AggregationGroupingTreeNode child)
        {
            _children.Add(child);
            child._parent = this;
        }

        /// <summary>
        /// Aggregations that share a grouping path land on the same node, so the last one assigned
        /// replaces earlier ones.
        /// </summary>
        public static AggregationGroupingTreeNode CreateRootNode(AggregationCollection aggregations)
        {
            var rootNode = new AggregationGroupingTreeNode();

            foreach (var aggregation in aggregations)
            {
                var parentNode =
                    rootNode.CreateOrFindBranch(aggregation.DataViewItemDefinition, aggregation.RowGrouping);
                parentNode.Aggregation = aggregation;
            }

            return rootNode;
        }

        public AggregationGroupingTreeNode CreateOrFindBranch(GroupByGrouping grouping)
        {
            return CreateOrFindBranch(null, grouping);
        }

        /// <summary>
        /// Always starts from the root of this node's tree, whichever node it is called on, and
        /// returns the deepest node of the path.
        /// </summary>
        public AggregationGroupingTreeNode CreateOrFindBranch(DataViewItemDefinition dataViewItemDefinition,
                                                              GroupByGrouping grouping)
        {
            var currentParent = this;
            while (currentParent.Parent != null)
            {
                currentParent = currentParent.Parent;
            }

            // Limits each path to at most one data view item node.
            var createdDataViewItemGroup = false;
            foreach (var groupingValue in grouping.Values)
            {
                // When a grouping value belongs to the item's own group-bys, a data view item node
                // is inserted just above the first such value, so item-level values nest under the
                // item name.
                if (!createdDataViewItemGroup && IsItemLevelGrouping(dataViewItemDefinition, groupingValue))
                {
                    // Wraps the item's id and display name in a grouping value, so the item node
                    // is found or created like any other child.
                    var dataViewItemValue = new GroupByOutputVariableValue(
                        new ExecutableGroupByOutputVariable(dataViewItemDefinition.DataViewItemDefinitionId,
                                                            DataSetExportableEntityType.Variable,
                                                            VariableGroupCategory.Unknown,
                                                            false,
                                                            dataViewItemDefinition.DataViewItemDefinitionId,
                                                            dataViewItemDefinition.DisplayName), null, null, null, null,
                        dataViewItemDefinition.DisplayName, null);
                    currentParent = CreateOrFindChild(currentParent, dataViewItemValue);
                    currentParent.IsDataViewItemGroup = true;
                    createdDataViewItemGroup = true;
                }

                currentParent = CreateOrFindChild(currentParent, groupingValue);
            }

            // If no grouping value belongs to the item, the item node goes at the end of the path
            // instead. E.g. values A,B with item X give A > B > X, but when B is item-level the
            // path is A > X > B.
            if (!createdDataViewItemGroup && dataViewItemDefinition != null)
            {
                var dataViewItemValue = new GroupByOutputVariableValue(
                    new ExecutableGroupByOutputVariable(dataViewItemDefinition.DataViewItemDefinitionId,
                                                        DataSetExportableEntityType.Variable,
                                                        VariableGroupCategory.Unknown,
                                                        false,
                                                        dataViewItemDefinition.DataViewItemDefinitionId,
                                                        dataViewItemDefinition.DisplayName), null, null, null, null,
                    dataViewItemDefinition.DisplayName, null);

                currentParent = CreateOrFindChild(currentParent, dataViewItemValue);
                currentParent.IsDataViewItemGroup = true;
            }

            return currentParent;
        }

        /// <summary>
        /// A node at depth d must hold grouping.Values[d], and the node at depth Count-1 is
        /// returned. E.g. for values A,B, a depth-0 child must be A and its depth-1 child must be
        /// B.
        /// </summary>
        public AggregationGroupingTreeNode FindNode(GroupByGrouping grouping)
        {
            // Nodes deeper than the grouping cannot match.
            if (ParentCount >= grouping.Values.Count)
            {
                return null;
            }

            // Reference comparison, unlike FindChild which uses Equals; the root, whose
            // ParentCount is -1, is not compared and the search goes on into its children.
            if (ParentCount >= 0 && GroupingValue != grouping.Values[ParentCount])
            {
                return null;
            }

            // For an empty grouping, the root's ParentCount of -1 equals Count-1, so the root
            // itself is returned.
            if (ParentCount == grouping.Values.Count - 1)
            {
                return this;
            }

            foreach (var child in _children)
            {
                var foundNode = child.FindNode(grouping);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }

            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Reuses an existing child with an equal value or else appends a new one, so repeated
        /// paths share nodes.
        /// </summary>
        private static AggregationGroupingTreeNode CreateOrFindChild(AggregationGroupingTreeNode currentParent,
                                                                     GroupByOutputVariableValue groupingValue)
        {
            var child = currentParent.FindChild(groupingValue);
            if (child == null)
            {
                child = new AggregationGroupingTreeNode(groupingValue);
                currentParent.Add(child);
            }

            return child;
        }

        private static bool IsItemLevelGrouping(DataViewItemDefinition dataViewItemDefinition,
                                                GroupByOutputVariableValue groupingValue)
        {
            if (dataViewItemDefinition == null)
            {
                return false;
            }

            // A value counts as item-level when its OutputVariable is among the item's GroupBys.
            return dataViewItemDefinition.GroupBys.Contains(groupingValue.OutputVariable);
        }

        private AggregationGroupingTreeNode FindChild(GroupByOutputVariableValue groupingValue)
        {
            // Equals on GroupByOutputVariableValue decides reuse, and the first equal child is
            // returned.
            return _children.FirstOrDefault(node => node.GroupingValue.Equals(groupingValue));
        }
    }
}
