/*
 * Extension that appends each item of a sequence to an ObservableCollection through separate Add
 * calls, in enumeration order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CymeVik.Silverlight.Client.Core
{
	public static class CollectionUtils
	{
		public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
		{
			foreach (T t in items)
			{
				collection.Add(t);
			}
		}
	}
}
