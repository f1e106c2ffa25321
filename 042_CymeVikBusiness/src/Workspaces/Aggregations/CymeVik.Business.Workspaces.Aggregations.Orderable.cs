using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Workspaces.Aggregations
{
    /// <summary>
    /// Base class for items that can be ordered creating for use by aggregates. This class is required because these aggregates are internal and thus can't be inherited from publicly.
    /// </summary>
    public class Orderable : IOrderable
    {
        #region Constructors

        /// <summary>
        /// The short argument is widened to the int DisplayOrder.
        /// </summary>
        public Orderable(short displayOrder)
        {
            DisplayOrder = displayOrder;
        }
        #endregion

        #region IOrderable Members

        /// <summary>
        /// Ordering is decided by EntityUtils.CompareOrderedEntities for both DisplayOrder and
        /// DisplayOrderNew.
        /// </summary>
        public int CompareTo(IOrderable other)
        {
            return EntityUtils.CompareOrderedEntities(this, other);
        }

        public int DisplayOrder
        {
            get;
            set;
        }

        public decimal? DisplayOrderNew
        {
            get;
            set;
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Throws InvalidCastException if obj does not implement IOrderable.
            return CompareTo((IOrderable)obj);
        }

        #endregion
    }

}
