/*
 * Collection of group-by output variables kept in a separate ordered list per GroupByType.
 * Enumeration walks the per-type lists in the dictionary's order and each list in its own order,
 * and Count sums their sizes. Reorder, Contains and Remove delegate to the list for the item's
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public sealed class OrderedGroupByOutputVariableCollection : ICollection<GroupByOutputVariable>
    {
        private readonly IDictionary<GroupByType, OrderableCollection<GroupByOutputVariable>> _groupBys 
            = new Dictionary<GroupByType, OrderableCollection<GroupByOutputVariable>>();

        public int Count
        {
            get
            {
                int count = 0;
                foreach (var groupBy in _groupBys.Values)
                {
                    count += groupBy.Count;
                }
                return count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// A DisplayOrder of -1 means unassigned and becomes the next position in the list for the
        /// item's type: with 2 items already there, the new item gets 3. Other values are kept as
        /// given.
        /// </summary>
        public void Add(GroupByOutputVariable item)
        {
            var collection = GetCollection(item.GroupByType);
            if (item.DisplayOrder == -1)
            {
                item.DisplayOrder = collection.Count + 1;
            }
            collection.Add(item);
        }

        /// <summary>
        /// Takes a non-generic sequence and casts each element, so every element must be a
        /// GroupByOutputVariable.
        /// </summary>
        public void AddRange(IEnumerable items)
        {
            foreach (GroupByOutputVariable item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes the per-type lists themselves, not just their items.
        /// </summary>
        public void Clear()
        {
            _groupBys.Clear();
        }

        public bool Contains(GroupByOutputVariable item)
        {
            if (_groupBys.ContainsKey(item.GroupByType))
            {
                return _groupBys[item.GroupByType].Contains(item);
            }
            return false;
        }

        public void CopyTo(GroupByOutputVariable[] array, int arrayIndex)
        {
            var enumerable = GetEnumerator();
            for (int i = 0; i < Count; i++)
            {
                enumerable.MoveNext();
                if (i >= arrayIndex)
                {
                    array[i - arrayIndex] = enumerable.Current;
                }
            }
        }

        /// <summary>
        /// Creates and stores an empty list for a type on first request, so even a lookup made only
        /// to read adds an entry, which Count and enumeration then treat as empty.
        /// </summary>
        public OrderableCollection<GroupByOutputVariable> GetCollection(GroupByType groupByType)
        {
            OrderableCollection<GroupByOutputVariable> collection;
            _groupBys.TryGetValue(groupByType, out collection);
            if (collection == null)
            {
                collection = new OrderableCollection<GroupByOutputVariable>();
                _groupBys[groupByType] = collection;
            }
            return collection;
        }

        public IEnumerator<GroupByOutputVariable> GetEnumerator()
        {
            foreach (var collection in _groupBys.Values)
            {
                foreach (var groupByOutputVariable in collection)
                {
                    yield return groupByOutputVariable;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Delegates to each per-type list, so ordering is applied within a type and never across
        /// types.
        /// </summary>
        public void Reorder()
        {
            foreach (var groupByCollection in _groupBys.Values)
            {
                groupByCollection.Reorder();
            }
        }

        public bool Remove(GroupByOutputVariable item)
        {
            // A type with no list yet returns false.
            OrderableCollection<GroupByOutputVariable> collection;
            return _groupBys.TryGetValue(item.GroupByType, out collection) && collection.Remove(item);
        }
    }
}
