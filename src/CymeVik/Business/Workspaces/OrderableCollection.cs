using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core;

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// A list of orderable entities (data view items, group-bys of one type) that hands out the
    /// next display order and renumbers its members after a move.
    /// </summary>
    public class OrderableCollection<T> : List<T> where T : IOrderable
    {
        /// <summary>
        /// One past the highest display order held, or 1 for an empty list.
        /// </summary>
        public int NextDisplayOrder
        {
            get { return Count == 0 ? 1 : this.Max(item => item.DisplayOrder) + 1; }
        }

        /// <summary>
        /// Sorts by the pending DisplayOrderNew (EntityUtils.CompareOrderedEntities), then numbers
        /// the members 1..n and clears the pending values.
        /// </summary>
        public void Reorder()
        {
            var ordered = this.OrderBy(item => item, Comparer<T>.Create((x, y) => x.CompareTo(y))).ToList();
            Clear();
            AddRange(ordered);
            for (int i = 0; i < Count; i++)
            {
                this[i].DisplayOrder = i + 1;
                this[i].DisplayOrderNew = null;
            }
        }
    }
}
