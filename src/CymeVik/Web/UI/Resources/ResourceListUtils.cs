using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Resources
{
	/// <summary>
	/// Helps to fill in List Controls with data using the resource system.
	/// </summary>
	public static class ResourceListUtils
	{
		/// <summary>
		/// Populates a list of values with the reource data.
		/// </summary>
		/// <param name="control">The list</param>
		/// <param name="resourceKey">The resource key to use.</param>
		public static void PopulateList(ListControl control, string resourceKey)
		{
			PopulateList(control, resourceKey, ListItemSort.Text);
		}

		/// <summary>
		/// Populates a list of values with the reource data.
		/// </summary>
		/// <param name="control">The list</param>
		/// <param name="resourceKey">The resource key to use.</param>
		/// <param name="orderMethod">The order method.</param>
		public static void PopulateList(ListControl control, string resourceKey, ListItemSort orderMethod)
		{
			var map = ResourceContext.ResourceProvider.GetList<string>(ResourceType.EntityList, resourceKey);
			PopulateList(control, map, orderMethod);
		}

		/// <summary>
		/// Populates a list of values with the reource data.
		/// </summary>
		/// <param name="control">The list</param>
		/// <param name="orderMethod">The order method.</param>
		public static void PopulateList(ListControl control, IDictionary<string, string> values, ListItemSort orderMethod)
		{
			// Items are built in dictionary key order and then sorted, unless orderMethod is
			// neither Value nor Text.
			var items = GetListItems(values);

			switch (orderMethod)
			{
				case ListItemSort.Value:
					items = items.OrderBy(i => i.Value).ToArray();
					break;
				case ListItemSort.Text:
					items = items.OrderBy(i => i.Text).ToArray();
					break;
			}

			// Items are appended, so existing entries stay and calling twice adds duplicates.
			control.Items.AddRange(items);
		}

		/// <summary>
		/// Gets list items.
		/// </summary>
		/// <param name="values">The table.</param>
		/// <returns>An array of list items.</returns>
		public static ListItem[] GetListItems(IDictionary<string, string> values)
		{
			ListItem[] items = new ListItem[values.Count];
			int index = 0;

			foreach (var key in values.Keys)
			{
				var value = values[key];
				// The dictionary value becomes the item's text and its key the item's value.
				items[index++] = new ListItem(value, key);
			}

			return items;
		}

		public static string GetYesNoString(bool value)
		{
			// The lookup key is "True" or "False", from bool.ToString.
			return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "YesNo", value.ToString());
		}
	}
}
