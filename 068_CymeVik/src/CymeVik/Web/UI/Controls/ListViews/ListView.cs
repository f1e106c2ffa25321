/*
 * Generic ListView whose data items are created as ListViewDataItem<T>, with a helper that reads a
 * typed data key for a given item through ControlUtils.
 */
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class ListView<T> : System.Web.UI.WebControls.ListView
    {
        #region Methods (2) 

        // Protected Methods (1) 

        protected override ListViewDataItem CreateDataItem(int dataItemIndex, int displayIndex)
        {
            return new ListViewDataItem<T>(dataItemIndex, displayIndex);
        }

        // Public Methods (1) 

        public TType GetDataKey<TType>(ListViewItem item, int keyNumber)
        {
            return ControlUtils.GetDataKey<TType>(this, item, keyNumber);
        }

        #endregion Methods 
    }
}
