namespace CymeVik.Business.JSAdapters
{
	/// <summary>
	/// This gives a list JavaScript-style members, such as length and push, for scripts that use
	/// it.
	/// </summary>
	public class JSArrayList : ListAdapter
	{
		public virtual int length { get { return this.Count; } }

		public virtual void push(object value)
		{
			this.Add(value);
		}

		protected void EnsureSize(int index)
		{
			// Missing slots up to and including index are filled with null. For example, reading
			// index 5 of a list with 2 items grows it to 6 items.
			while (index >= Count)
			{
				Add(null);
			}
		}

		/// <summary>
		/// A read beyond the end grows the list rather than throwing, so even reading changes
		/// Count.
		/// </summary>
		protected override object GetAt(int index)
		{
			// JavaScript, by default, adds indexes and grows arrays if set beyond the collection length.
			EnsureSize(index);
			return base.GetAt(index);
		}

		protected override object SetAt(int index, object value)
		{
			// JavaScript, by default, adds indexes and grows arrays if set beyond the collection length.
			EnsureSize(index);
			return base.SetAt(index, value);
		}
	}
}
