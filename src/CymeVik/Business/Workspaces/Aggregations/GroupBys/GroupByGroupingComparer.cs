/*
 * Orders groupings of equal length value by value with the output variable value comparer, so the
 * first position that differs decides; for example, [1, 3] sorts before [2, 0]. Groupings with
 * different value counts cannot be compared and throw.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public class GroupByGroupingComparer : IComparer<GroupByGrouping>
    {
        #region IComparer<GroupByGrouping> Members

        public int Compare(GroupByGrouping x, GroupByGrouping y)
        {
            IList<GroupByOutputVariableValue> xValues = x.Values;
            IList<GroupByOutputVariableValue> yValues = y.Values;

            if (xValues.Count != yValues.Count)
            {
                throw new Exception("Tried to compare GroupByGroup objects that had a different number of values: x = " + x + "; y = " + y);
            }

            for (int i = 0; i < xValues.Count; i++)
            {
                int comparison = GroupByOutputVariableValueComparer.CompareGroupByOutputVariableValue(xValues[i], yValues[i]);
                if (comparison != 0)
                {
                    return comparison;
                }
            }
            return 0;
        }

        #endregion
    }
}
