/*
 * Adds a DataPager, with previous, numeric, next and summary fields, under the decorated list
 * view, and keeps each user's start row in their preferences under PreferenceId. DataBind does
 * four things: it restores the saved start row on first load, pulls it back when the list has
 * shrunk, hides the pager when one page is enough, and notes whether the page changed since the
 * last bind. The pager's PreRender handler then binds the list view and saves the current start
 * row, so DataBind has to run before rendering.
 */
using System.Collections;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingListView<T> : ListViewDecorator<T>
    {
        /// <summary>
        /// Suffix appended to PreferenceId to build the preference key for the saved start row.
        /// </summary>
        private const string StartRowIndex = ".StartRowIndex";
        
        private DataPager _dataPager;
        /// <summary>
        /// True when the start row moved since the previous DataBind, as tracked through view
        /// state; read in the pager's pre-render handler.
        /// </summary>
        private bool _isNewPage;
        private Panel _dataPagerPanel;

        public int PageSize
        {
            set
            {
                EnsureChildControls();
                _dataPager.PageSize = value;
            }
        }


        public string PreferenceId
        {
            get { return (string)ViewState["PreferenceId"]; }
            set { ViewState["PreferenceId"] = value; }
        }
        
        public bool ResetPageNumbers { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);

            ListView.PagePropertiesChanging += ListView_PagePropertiesChanging;
        }


        private void ListView_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            // A page change rebinds so the new start row is checked against the list, compared and
            // recorded before rendering.
            DataBind();
        }


        public override void DataBind()
        {
            base.DataBind();

            ICollection list = (ICollection)DataSource;

            if (!Page.IsPostBack)
            {
                // The saved start row defaults to 0 when no preference exists.
                int startRowIndex = UserPreference.GetValue(PreferenceId + StartRowIndex, 0);

                if (list != null)
                {
                    // A saved row past the end snaps to the start of the last partial page: with
                    // 23 items and 10 rows per page it becomes 20.
                    if (startRowIndex >= list.Count)
                        startRowIndex = list.Count - list.Count % _dataPager.MaximumRows;

                    _dataPager.SetPageProperties(startRowIndex, _dataPager.MaximumRows, false);
                }
            }

            // A null list, or one that fits on a single page, hides the pager panel through its
            // style rather than removing it.
            bool hidePager = list == null || (list.Count <= _dataPager.PageSize);
            _dataPagerPanel.Attributes["style"] = hidePager ? "display: none;" : "display: block;";

            // We keep track of what the start row was before this databind, 
            // so that we can determine if the user changed pages or not
            // also see DataPagerPreRender
            if (ViewState["LastStartRowIndex"] != null)
                _isNewPage = ((int)ViewState["LastStartRowIndex"] != _dataPager.StartRowIndex);

            // Fix for REFACTOR-1019: Do this BEFORE the ResetPageNumbers check
            int pageSize = ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

            // If we're past the end, then go back to page 1. Fixes issues when deleting the
            // last record on the last page.
            if (list != null && _dataPager.StartRowIndex >= list.Count && list.Count > 0)
            {
                // Steps back one page from the end: 25 items and 10 per page give row 15, and
                // fewer items than a page give 0.
                int startRow = list.Count - pageSize;
                startRow = startRow < 0 ? 0 : startRow;                
                _dataPager.SetPageProperties(startRow, pageSize, false);
            }

            // ResetPageNumbers overrides everything above and returns to the first row.
            if (ResetPageNumbers)
                _dataPager.SetPageProperties(0, pageSize, false);
            
            // Saved so the next DataBind can tell whether the page changed.
            ViewState["LastStartRowIndex"] = _dataPager.StartRowIndex;
        }


        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _dataPagerPanel = CreateDataPagerPanel(ListView.ID);

            Controls.Add(_dataPagerPanel);
        }


        private Panel CreateDataPagerPanel(string listViewId)
        {
            _dataPager = new DataPager();
            // The initial page size comes from the user's items-per-page preference; the PageSize
            // property can override it later.
            _dataPager.PageSize = ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

            Panel dataPagerPanel = new Panel();
            dataPagerPanel.CssClass = "DataPager";
            dataPagerPanel.Controls.Add(_dataPager);
            
            _dataPager.PagedControlID = listViewId;

            // Add all buttons to paging control
            NextPreviousPagerField previousPageButton = new NextPreviousPagerField();
            NextPreviousPagerField nextPageButton = new NextPreviousPagerField();
            NumericPagerField numericPager = new NumericPagerField();

            previousPageButton.PreviousPageText = ApplicationContext.ResourceProvider.GetText(ResourceType.Data, "DataPager.Previous");
            nextPageButton.NextPageText = ApplicationContext.ResourceProvider.GetText(ResourceType.Data, "DataPager.Next");
            
            // Each next/previous field shows one button, so the order of adding puts previous
            // before the page numbers and next after them.
            previousPageButton.ShowNextPageButton = false;
            nextPageButton.ShowPreviousPageButton = false;

            _dataPager.Fields.Add(previousPageButton);
            _dataPager.Fields.Add(numericPager);
            _dataPager.Fields.Add(nextPageButton);
            _dataPager.Fields.Add(new PagingSummaryField());

            // The handler below binds the list view and saves the start row when the pager is
            // about to render.
            _dataPager.PreRender += DataPager_PreRender;

            return dataPagerPanel;
        }


        protected UserPreference UserPreference
        {
            get { return ContextManager.Current.SessionManager.UserPreference; }
        }


        private void DataPager_PreRender(object sender, System.EventArgs e)
        {
            try
            {
                // #16772 - Disabled buttons/links with save dialog still pop up
                if (_isNewPage && Page is UpdateEntityBasePage)
                    ((UpdateEntityBasePage)Page).ForceDirtyIfDirty();
                
                // The list view is bound here, once the pager's start row is settled for this
                // request.
                ListView.DataBind();
            }
            catch (System.Exception ex)
            {
                // wraps exception messages with page id
                BasePage basePage = Page as BasePage;
                // Without a BasePage the exception is thrown again as it is; otherwise it is
                // wrapped with the page id and kept as the inner exception.
                if (basePage == null)
                    throw ex;
                else
                    throw new System.Exception("Source page: " + basePage.PageInfo.Id + ": " + ex.Message, ex);
            }

            // The start row is saved only when PreferenceId is set, and it is the same key
            // DataBind reads back on first load.
            if (!string.IsNullOrEmpty(PreferenceId))
                UserPreference.SetValue(PreferenceId + StartRowIndex, _dataPager.StartRowIndex);
        }
    }
}
