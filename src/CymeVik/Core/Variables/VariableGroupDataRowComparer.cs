/*
 * Sorts variable group rows by pending display order, or by saved order when none is pending; on a
 * tie a moved row comes first, then the lower saved order wins.
 */
using System.Collections.Generic;
using CymeVik.Data.Xsd;

namespace CymeVik.Core.Variables;

public class VariableGroupDataRowComparer : IComparer<VariableGroupLinkDataSet.VariableGroupRow>
{
    public int Compare(VariableGroupLinkDataSet.VariableGroupRow x, VariableGroupLinkDataSet.VariableGroupRow y)
    {
        double saveOrderX = x.IsDisplayOrderNewNull() ? x.DisplayOrder : x.DisplayOrderNew;
        double saveOrderY = y.IsDisplayOrderNewNull() ? y.DisplayOrder : y.DisplayOrderNew;
        int saveOrderCompareVal = saveOrderX.CompareTo(saveOrderY);

        if (saveOrderCompareVal != 0)
        {
            return saveOrderCompareVal;
        }

        bool xIsModified = saveOrderX != x.DisplayOrder;
        bool yIsModified = saveOrderY != y.DisplayOrder;

        // For example, x saved at 2 and y moved from 5 to 2 tie at 2, so y sorts before x.
        if (!xIsModified && yIsModified)
        {
            return 1;
        }

        if (xIsModified && !yIsModified)
        {
            return -1;
        }

        return x.DisplayOrder.CompareTo(y.DisplayOrder);
    }
}
