/*
 * Lists interval rows. GetListView gives the base list control this control's ListView, and
 * AllowNew and SelectLink are settable properties.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI
{
    public partial class Intervals_Controls_List
        : ListUserControl<IntervalDataSet.IntervalRow>
    {

        public bool AllowNew { get; set; }

		public EntityIdAutoProjectIdPageLink SelectLink { get; set; }
		
		public override Controls.ListViews.ListViewDecorator GetListView()
		{
			return ListView;
		}

    }

}
