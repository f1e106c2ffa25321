using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Collections
{
    /// <summary>
    /// A dictionary that also keeps its values in a list, in the order they were added until
    /// SortValues sorts the list by the values' own comparison (IComparable).
    /// </summary>
    public class SortedByValueDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
        private readonly List<TValue> _list = new List<TValue>();

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        /// <summary>
        /// The values in list order: sorted after SortValues, otherwise as added.
        /// </summary>
        public IList<TValue> List
        {
            get { return _list; }
        }

        public IEnumerable<TValue> Values
        {
            get { return _list; }
        }

        public TValue this[TKey key]
        {
            get { return _dictionary[key]; }
        }

        /// <summary>
        /// Throws, as Dictionary.Add does, when the key is already there.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            _dictionary.Add(key, value);
            _list.Add(value);
        }

        public void Clear()
        {
            _dictionary.Clear();
            _list.Clear();
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// False when the key is not there.
        /// </summary>
        public bool Remove(TKey key)
        {
            TValue value;
            if (!_dictionary.TryGetValue(key, out value))
            {
                return false;
            }
            _list.Remove(value);
            return _dictionary.Remove(key);
        }

        /// <summary>
        /// Removes the key, and from the list every value the predicate matches.
        /// </summary>
        public bool Remove(TKey key, Predicate<TValue> match)
        {
            _list.RemoveAll(match);
            return _dictionary.Remove(key);
        }

        public void SortValues()
        {
            _list.Sort();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
