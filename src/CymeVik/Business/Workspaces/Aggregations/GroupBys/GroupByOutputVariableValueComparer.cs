/*
 * Sorts output variable values first by their output variable's display order, then by the value's
 * own display order when it has one, otherwise by its numeric Value, with nulls last.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public class GroupByOutputVariableValueComparer : IComparer<GroupByOutputVariableValue>
    {
        #region IComparer<GroupByOutputVariableValue> Members

        public int Compare(GroupByOutputVariableValue x, GroupByOutputVariableValue y)
        {
            return CompareGroupByOutputVariableValue(x, y);
        }

        #endregion

        public static int CompareGroupByOutputVariableValue(GroupByOutputVariableValue x, GroupByOutputVariableValue y)
        {
            if (x.OutputVariable.DisplayOrder != y.OutputVariable.DisplayOrder)
            {
                return x.OutputVariable.DisplayOrder.CompareTo(y.OutputVariable.DisplayOrder);
            }

            double? xComparable = x.DisplayOrder == null ? x.Value : x.DisplayOrder.Value;
            double? yComparable = y.DisplayOrder == null ? y.Value : y.DisplayOrder.Value;
            return CompareNullableDouble(xComparable, yComparable);
        }

        /// <summary>
        /// A null maps to Double.MaxValue, so it sorts after every number: 3 against null gives -1.
        /// Two nulls are caught by the equality test first and give 0.
        /// </summary>
        private static int CompareNullableDouble(double? x, double? y)
        {
            if (x == y)
            {
                return 0;
            }
            double xDouble = (x.HasValue ? x.Value : Double.MaxValue);

            double yDouble = (y.HasValue ? y.Value : Double.MaxValue);

            return (xDouble < yDouble) ? -1 : 1;
        }
    }
}
