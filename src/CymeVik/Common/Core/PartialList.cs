using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// One page of a longer list: Items holds the page, Total counts every item that matched.
    /// </summary>
    public class PartialList<T>
    {
        public PartialList(int total, IEnumerable<T> items)
        {
            Total = total;
            Items = items.ToList();
        }

        public int Total { get; private set; }

        public IList<T> Items { get; private set; }
    }
}
