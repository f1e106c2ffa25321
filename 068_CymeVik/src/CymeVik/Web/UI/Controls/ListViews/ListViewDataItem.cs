using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    /// <summary>
    /// Extends the ListViewDataItem with a typed data item
    /// </summary>
    /// <typeparam name="T">The type of data item</typeparam>
    public class ListViewDataItem<T> : ListViewDataItem
    {
        public T Item
        {
            get
            {
                return (T) DataItem;
            }
        }

        /// <summary>
        /// Item casts DataItem to T, so reading it throws if the bound item is a different type.
        /// </summary>
        public ListViewDataItem(int dataItemIndex, int displayIndex) : base(dataItemIndex, displayIndex)
        {
        }
    }
}
