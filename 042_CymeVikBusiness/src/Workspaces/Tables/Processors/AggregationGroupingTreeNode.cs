/*
 * Arranges aggregations into a tree by their row grouping values. The root holds no value, and
 * each level below it holds one grouping value. An extra node for the aggregation's data view item
 * is inserted along the path, and the last node of the path holds the Aggregation. CreateRootNode
 * builds the tree through CreateOrFindBranch, which reuses children whose value is Equal, while
 * FindNode walks it matching values by reference.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces.Tables.Processors
{
	public class AggregationGroupingTreeNode
	{
		private readonly List<AggregationGroupingTreeNode> _children = new List<AggregationGroupingTreeNode>();
		private readonly GroupByOutputVariableValue _groupingValue;
		/// <summary>
		/// Set only by Add; a node put into Children directly keeps a null parent and looks like a
		/// root.
		/// </summary>
		private AggregationGroupingTreeNode _parent;

		public AggregationGroupingTreeNode()
		{
		}

		public AggregationGroupingTreeNode(GroupByOutputVariableValue groupingValue)
		{
			_groupingValue = groupingValue;
		}

		public Aggregation Aggregation { get; set; }
		public List<AggregationGroupingTreeNode> Children
		{
			get { return _children; }
		}
		public bool IsDataViewItemGroup { get; set; }
		/// <summary>
		/// Walks up from this node to the nearest node flagged IsDataViewItemGroup. The result is
		/// true only when that node is a strict ancestor, so the item node itself and nodes outside
		/// any item group give false.
		/// </summary>
		public bool IsItemLevelGroup
		{
			get
			{
				for (var item = this; item != null; item = item.Parent)
				{
					if (item.IsDataViewItemGroup)
					{
						return item != this;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Returns this node's Aggregation if set, otherwise follows first children down; for a
		/// chain root, A, B where only B holds one, the result is B's.
		/// </summary>
		public Aggregation FirstChildAggregation
		{
			get
			{
				if (Aggregation != null)
				{
					return Aggregation;
				}
				if (_children.Count == 0)
				{
					return null;
				}
				return _children[0].FirstChildAggregation;
			}
		}
		public string Name
		{
			get
			{
				// The root has no grouping value, so its name is empty.
				return _groupingValue == null ? "" : _groupingValue.DisplayValue;
			}
		}
		public int ParentCount
		{
			get
			{
				// Starts at -1 so the root counts -1, its direct children 0 and a grandchild 1.
				// This matches the index into grouping values used by FindNode.
				var count = -1;
				for (var item = _parent; item != null; item = item.Parent)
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

		public void Add(AggregationGroupingTreeNode child)
		{
			_children.Add(child);
			child._parent = this;
		}

		public AggregationGroupingTreeNode CreateOrFindBranch(GroupByGrouping grouping)
		{
			return CreateOrFindBranch(null, grouping);
		}

		/// <summary>
		/// Always starts from the root, whichever node it is called on. The item node goes just
		/// before the first grouping value whose output variable is in the item's GroupBys, or
		/// after all values if none is. For example, values A, B, C with B in GroupBys give root,
		/// A, item, B, C.
		/// </summary>
		public AggregationGroupingTreeNode CreateOrFindBranch(DataViewItemDefinition dataViewItemDefinition, GroupByGrouping grouping)
		{
			var node = this;
			while (node.Parent != null)
			{
				node = node.Parent;
			}
			var hasItemGroup = false;
			foreach (var groupByOutputVariableValue in grouping.Values)
			{
				if (!hasItemGroup && IsItemLevelGrouping(dataViewItemDefinition, groupByOutputVariableValue))
				{
					// A new value is built on each call, so finding an existing item node depends
					// on GroupByOutputVariableValue.Equals matching these copies.
					var itemVariable = new ExecutableGroupByOutputVariable(dataViewItemDefinition.DataViewItemDefinitionId, CymeVik.Common.Core.Enums.DataSetExportableEntityType.DataSet, CymeVik.Common.Core.Enums.VariableGroupCategory.BUILT_IN, false, dataViewItemDefinition.DataViewItemDefinitionId, dataViewItemDefinition.DisplayName);
					var itemValue = new GroupByOutputVariableValue(itemVariable, null, null, null, null, dataViewItemDefinition.DisplayName);
					node = CreateOrFindChild(node, itemValue);
					node.IsDataViewItemGroup = true;
					hasItemGroup = true;
				}
				node = CreateOrFindChild(node, groupByOutputVariableValue);
			}
			if (!hasItemGroup && dataViewItemDefinition != null)
			{
				var itemVariable = new ExecutableGroupByOutputVariable(dataViewItemDefinition.DataViewItemDefinitionId, CymeVik.Common.Core.Enums.DataSetExportableEntityType.DataSet, CymeVik.Common.Core.Enums.VariableGroupCategory.BUILT_IN, false, dataViewItemDefinition.DataViewItemDefinitionId, dataViewItemDefinition.DisplayName);
				var itemValue = new GroupByOutputVariableValue(itemVariable, null, null, null, null, dataViewItemDefinition.DisplayName);
				node = CreateOrFindChild(node, itemValue);
				node.IsDataViewItemGroup = true;
			}
			return node;
		}

		public AggregationGroupingTreeNode FindNode(GroupByGrouping grouping)
		{
			// Matching is by reference, so a grouping built from copies of the values finds
			// nothing. The root has no grouping value and ParentCount -1, so it is not compared
			// and the search goes on into its children.
			if (ParentCount >= 0 && (ParentCount >= grouping.Values.Count || !ReferenceEquals(GroupingValue, grouping.Values[ParentCount])))
			{
				return null;
			}
			// An empty grouping ends here at the root, since -1 equals Count - 1.
			if (ParentCount == grouping.Values.Count - 1)
			{
				return this;
			}
			using (var enumerator = _children.GetEnumerator())
			{
				// Children are searched in order and the first match wins.
				while (enumerator.MoveNext())
				{
					var found = enumerator.Current.FindNode(grouping);
					if (found == null)
					{
						continue;
					}
					return found;
				}
				return null;
			}
		}

		private static AggregationGroupingTreeNode CreateOrFindChild(AggregationGroupingTreeNode currentParent, GroupByOutputVariableValue groupingValue)
		{
			var child = currentParent.FindChild(groupingValue);
			if (child == null)
			{
				child = new AggregationGroupingTreeNode(groupingValue);
				currentParent.Add(child);
			}
			return child;
		}

		/// <summary>
		/// Aggregations with equal paths share one leaf, and the later one replaces the earlier
		/// one's Aggregation.
		/// </summary>
		public static AggregationGroupingTreeNode CreateRootNode(AggregationCollection aggregations)
		{
			var root = new AggregationGroupingTreeNode();
			foreach (var aggregation in aggregations)
			{
				var branch = root.CreateOrFindBranch(aggregation.DataViewItemDefinition, aggregation.RowGrouping);
				branch.Aggregation = aggregation;
			}
			return root;
		}

		private static bool IsItemLevelGrouping(DataViewItemDefinition dataViewItemDefinition, GroupByOutputVariableValue groupingValue)
		{
			// With no definition nothing counts as item level, so the one-argument
			// CreateOrFindBranch never adds an item node.
			if (dataViewItemDefinition == null)
			{
				return false;
			}
			return dataViewItemDefinition.GroupBys.Contains(groupingValue.OutputVariable);
		}

		public override string ToString()
		{
			return Name;
		}

		private AggregationGroupingTreeNode FindChild(GroupByOutputVariableValue groupingValue)
		{
			// Uses Equals, unlike FindNode, which compares by reference.
			return _children.FirstOrDefault(node => node.GroupingValue.Equals(groupingValue));
		}
	}
}
