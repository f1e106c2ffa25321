using System.Collections;
using System;

namespace CymeVik.Business.JSAdapters
{
	/// <summary>
	/// This class wraps an IList, making it an array-style list for use with Javascript.
	/// With Javascript we expect the length property to act like arrays in Javascript, and the push method to push to the end of the array.
	/// </summary>
	public class ListAdapter : IList
	{
		/// <summary>
		/// Always an ArrayList, so the list is never fixed-size, and Contains, IndexOf and Remove
		/// compare with Equals.
		/// </summary>
		private readonly IList _list = new ArrayList();

		protected IList List
		{
			get
			{
				return _list;
			}
		}

		#region IEnumerable methods

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
		
		#region IList methods

		/// <summary>
		/// Only Add and the indexer can be overridden. Insert, Remove, RemoveAt and Clear act on
		/// the inner list directly, so subclasses get no hook for them.
		/// </summary>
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

		#endregion

		public void CopyTo(Array array, int index)
		{
			_list.CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		#region ICollection methods

		public object SyncRoot
		{
			get
			{
				return _list.SyncRoot;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return _list.IsSynchronized;
			}
		}

		#endregion

		#region IList methods

		/// <summary>
		/// Always false, even though the other flags come from the inner list.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool IsFixedSize
		{
			get
			{
				return _list.IsFixedSize;
			}
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		/// <summary>
		/// Both directions go through virtual methods, so subclasses can grow the list on access or
		/// track replacements.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return GetAt(index);
			}
			set
			{
				SetAt(index, value);
			}
		}

		protected virtual object SetAt(int index, object value)
		{
			return _list[index] = value;
		}

		protected virtual object GetAt(int index)
		{
			return _list[index];
		}

		#endregion
	}
}
