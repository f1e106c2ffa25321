/*
 * Generic ListView whose data items are ListViewDataItem<T>, so templates can read the bound
 * object already cast to T through Item, while GetDataKey passes typed key lookups to
 * ControlUtils.
 */
using CymeVik.Web.UI.Utils;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class ListView<T> : ListView
    {
        protected override ListViewDataItem CreateDataItem(int dataItemIndex, int displayIndex)
        {
            return new ListViewDataItem<T>(dataItemIndex, displayIndex);
        }


        public TType GetDataKey<TType>(ListViewItem item, int keyNumber)
        {
            return ControlUtils.GetDataKey<TType>(this, item, keyNumber);
        }
    }

    public class ListViewDataItem<T>: ListViewDataItem
    {
        public T Item
        {
            // A DataItem of another type makes this cast throw.
            get { return (T) DataItem; }
        }

		public ListViewDataItem(int dataItemIndex, int displayIndex) : base(dataItemIndex, displayIndex) { }
    }
}
