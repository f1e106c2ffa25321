using CymeVik.Common.Core;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
	public abstract class ListViewDecorator : DataBoundControl, INamingContainer
	{
		public abstract System.Web.UI.WebControls.ListView ListView { get; }

		/// <summary>
		/// Gets a typed key from a listview item that was specified by the user
		/// </summary>
		/// <typeparam name="TType">The type of data to return</typeparam>
		/// <param name="item">The list view item to retrieve the key for</param>
		/// <param name="keyNumber">The index of the key within the data keys to retrieve</param>
		/// <returns>The key value at the given location, renderd to the given type</returns>
		public TType GetDataKey<TType>(ListViewItem item, int keyNumber)
		{
			// The key is found by the item's DisplayIndex and converted through its string form,
			// so a null key throws on ToString().
			return (TType)TypeConvert.ChangeType(ListView.DataKeys[item.DisplayIndex].Values[keyNumber].ToString(), typeof(TType));
		}
	}
}
