/*
 * Adds JavaScript-style length and push to the list, and grows the list with nulls whenever an
 * index past its end is read or written.
 */
namespace CymeVik.Business.JSAdapters
{
	public class JSArrayList : ListAdapter
	{
		#region JS List methods 

		public virtual int length
		{
			get
			{
				return Count;
			}
		}

		public virtual void push(object value)
		{
			Add(value);
		}

		#endregion

		protected void EnsureSize(int index)
		{
			// For example, with Count 2 and index 4, this adds three nulls, giving Count 5.
			while (index >= Count)
			{
				Add(null);
			}
		}

		protected override object GetAt(int index)
		{
			EnsureSize(index);
			return base.GetAt(index);
		}

		protected override object SetAt(int index, object value)
		{
			EnsureSize(index);
			return base.SetAt(index, value);
		}
	}
}
