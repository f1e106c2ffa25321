/*
 * An IList over a private ArrayList. The indexer routes through the virtual GetAt and SetAt, and
 * Add is virtual, so a subclass can convert or intercept values there. All other members pass
 * straight to the inner list.
 */
using System.Collections;

namespace CymeVik.Business.JSAdapters
{
    public class ListAdapter : IList
    {
        private readonly IList _list = new ArrayList();

        /// <summary>
        /// Lets subclasses reach the inner list directly, which bypasses GetAt and SetAt.
        /// </summary>
        protected IList List => _list;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public virtual int Add(object value)
        {
            return _list.Add(value);
        }

        public bool Contains(object value)
        {
            return _list.Contains(value);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public int IndexOf(object value)
        {
            return _list.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            _list.Insert(index, value);
        }

        public void Remove(object value)
        {
            _list.Remove(value);
        }

        public void CopyTo(System.Array array, int index)
        {
            _list.CopyTo(array, index);
        }

        public int Count => _list.Count;

        public object SyncRoot => _list.SyncRoot;

        public bool IsSynchronized => _list.IsSynchronized;

        /// <summary>
        /// Always reports writable, whatever the inner list says.
        /// </summary>
        public bool IsReadOnly => false;

        public bool IsFixedSize => _list.IsFixedSize;

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public object this[int index]
        {
            get { return GetAt(index); }
            set { SetAt(index, value); }
        }

        protected virtual object SetAt(int index, object value)
        {
            // Returns the assigned value, so an override can return a converted one.
            return this._list[index] = value;
        }

        protected virtual object GetAt(int index)
        {
            return this._list[index];
        }
    }
}
