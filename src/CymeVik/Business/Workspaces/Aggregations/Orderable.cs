/*
 * Holds a display order, taken from a short, so the object can be sorted among other orderable
 * entities through either comparison interface.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

namespace CymeVik.Business.Workspaces.Aggregations {
    /// <summary>
    /// Ordering is decided by EntityUtils.CompareOrderedEntities; CompareTo(object) casts its
    /// argument and so expects an IOrderable.
    /// </summary>
    public class Orderable : IOrderable, IOrderedEntity, IComparable<IOrderable>, IComparable {
        public int DisplayOrder { get; set; }
        /// <summary>
        /// The constructor leaves this null; only callers set it.
        /// </summary>
        public double? DisplayOrderNew { get; set; }

        public Orderable(short displayOrder) {
            this.DisplayOrder = displayOrder;
        }

        public int CompareTo(IOrderable other) {
            return EntityUtils.CompareOrderedEntities(this, other);
        }

        public int CompareTo(object obj) {
            // A null argument passes through the cast as a null IOrderable rather than throwing.
            return CompareTo((IOrderable) obj);
        }
    }
}
