/*
 * Orders GroupByGrouping objects by comparing their Values lists position by position. The first
 * position where GroupByOutputVariableValueComparer gives a non-zero result decides the order.
 * Equal lists, including two empty lists, compare as 0. Lists of different lengths throw instead
 * of being ordered.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys {
	public class GroupByGroupingComparer : IComparer<GroupByGrouping> {
		public int Compare(GroupByGrouping x, GroupByGrouping y) {
			IList<GroupByOutputVariableValue> valuesList1 = x.Values;
			IList<GroupByOutputVariableValue> valuesList2 = y.Values;

			if (valuesList1.Count != valuesList2.Count) {
				throw new Exception("Tried to compare GroupByGroup objects that had a different number of values: x = " + x + "; y = " + y);
			}

			for (int i = 0; i < valuesList1.Count; i++) {
				int result = GroupByOutputVariableValueComparer.CompareGroupByOutputVariableValue(valuesList1[i], valuesList2[i]);
				if (result != 0) {
					return result;
				}
			}

			return 0;
		}
	}
}
