/*
 * Adds paging to the decorated list. CreateChildControls builds a DataPager inside a "DataPager"
 * panel and points it at the inner list. DataBind restores the last viewed start row from the user
 * preference keyed by PreferenceId + ".StartRowIndex" on the first request, pulls an out-of-range
 * start back into the data, and hides the pager when the data fits on one page. Each time the
 * pager pre-renders, it rebinds the list and saves the current start row back to the preference.
 * The page size comes from the user's items-per-page preference unless PageSize is set.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using System.Collections;
using CymeVik.Web.UI.Core.Pages;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingListView <T> : ListViewDecorator <T>
    {
        #region Private Variables

        private DataPager _dataPager;
        /// <summary>
        /// Set by DataBind when the start row differs from the one stored in ViewState on the
        /// previous bind. Read in DataPager_PreRender.
        /// </summary>
        private bool _isNewPage;
        private Panel _dataPagerPanel;
        const string StartRowIndex = ".StartRowIndex";
        #endregion

        #region Constructor

        #endregion

        #region Properties

        public int PageSize
        {
            set
            {
                EnsureChildControls();
                // Overrides the page size taken from the user's preference when the pager was
                // created.
                _dataPager.PageSize = value;
            }
        }

        public string PreferenceId
        {
            get { return (string) ViewState["PreferenceId"]; }
            set { ViewState["PreferenceId"] = value; }
        }

        /// <summary>
        /// Sets the data pager to page 1
        /// </summary>
        public bool ResetPageNumbers { get; set; }

        #endregion

        #region Event Methods

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The ListView getter does not call EnsureChildControls, so the inner list must
            // already exist at this point for the handler to attach.
            ListView.PagePropertiesChanging += ListView_PagePropertiesChanging;
        }

        #region Helper

        private void ListView_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
             // Rebinds when the user pages, so the adjustments in DataBind run again.
             DataBind();
        }

        #endregion

        public override void DataBind()
        {
            // Going to page so data must already be bound.
            // Call DataBind to refresh it.
            base.DataBind();

            //Get the count of items in ListView

            ICollection data = (ICollection) DataSource;

            // On the first request, restore the page the user last viewed
            if (!Page.IsPostBack)
            {
                // With no PreferenceId the key becomes just ".StartRowIndex". The value defaults
                // to 0.
                int savedStartRowIndex = UserPreference.GetValue<int>(PreferenceId + StartRowIndex, 0);
                if (data != null)
                {
                    // && binds tighter than ||. For example, with 23 items, 10 per page and a
                    // saved start of 30, the start is beyond the data, so it becomes 23 - 23 % 10
                    // = 20, the first row of the last page. With 5 items and a saved start of 0,
                    // it becomes 5 - 5 = 0.
                    if (savedStartRowIndex >= data.Count || data.Count <= _dataPager.MaximumRows && savedStartRowIndex < _dataPager.MaximumRows)
                    {
                        savedStartRowIndex = data.Count - data.Count % _dataPager.MaximumRows;
                    }
                    _dataPager.SetPageProperties(savedStartRowIndex, _dataPager.MaximumRows, false);
                }
            }

            // If the datasource has rows, make the pager visible
            bool isDataSourceEmpty = data == null || !(data.Count > _dataPager.PageSize);
            _dataPagerPanel.Attributes["style"] = isDataSourceEmpty ? "display: none;" : "display: block;";

            if (ViewState["LastStartRowIndex"] != null)
            {
                // The stored value is absent on the first bind, so the flag keeps its default of
                // false.
                _isNewPage = !((int) ViewState["LastStartRowIndex"] == _dataPager.StartRowIndex);
            }

            int userPreferencesNumberOfItemsPerPage = ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

            // This runs when the start row is past the end of non-empty data, for example after
            // items were removed. With 23 items and 10 per page the start becomes 13, showing the
            // last ten rows. A negative result is clamped to 0.
            if (data != null && _dataPager.StartRowIndex >= data.Count && data.Count > 0)
            {
                int startItemNumber = data.Count - userPreferencesNumberOfItemsPerPage;
                startItemNumber = startItemNumber < 0 ? 0 : startItemNumber;
                _dataPager.SetPageProperties(startItemNumber, userPreferencesNumberOfItemsPerPage, false);
            }

            // Applied last, so a reset overrides both the restored and the adjusted start row.
            if (ResetPageNumbers)
            {
                _dataPager.SetPageProperties(0, userPreferencesNumberOfItemsPerPage, false);
            }

            // Remembered for the next bind's page-change check.
            ViewState["LastStartRowIndex"] = _dataPager.StartRowIndex;
        }

        #endregion

        #region Overrides

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Create and add the DataPager.
            _dataPagerPanel = CreateDataPagerPanel(ListView.ID);
            Controls.Add(_dataPagerPanel);
        }

        #endregion

        #region Helper

        private Panel CreateDataPagerPanel(string listViewId)
        {
            _dataPager = new DataPager();

            // Every new pager starts with the user's items-per-page preference.
            _dataPager.PageSize = ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

            //DataPager is required only when the data is present. so for that purpose adding the DataPager to a hidden panel.
            var dataPagerPanel = new Panel {CssClass = "DataPager"};
            dataPagerPanel.Controls.Add(_dataPager);

            // The pager finds the list by this ID, which is "ListView" from the decorator.
            _dataPager.PagedControlID = listViewId;

            // The fields render as First/Previous, up to 25 numbered buttons, Next/Last, and then
            // the row summary.
            var previous = new NextPreviousPagerField();
            var next = new NextPreviousPagerField();
            var pageNumber = new NumericPagerField();
            pageNumber.ButtonCount = 25;
            previous.PreviousPageText = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, "DataPager.Previous");
            next.NextPageText = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, "DataPager.Next");

            previous.ShowFirstPageButton = true;
            previous.ShowNextPageButton = false;
            next.ShowPreviousPageButton = false;
            next.ShowLastPageButton = true;

            _dataPager.Fields.Add(previous);
            _dataPager.Fields.Add(pageNumber);
            _dataPager.Fields.Add(next);
            _dataPager.Fields.Add(new PagingSummaryField());

            // The list is bound and the start row saved from this handler, so both happen on every
            // render of the pager.
            _dataPager.PreRender += DataPager_PreRender;

            return dataPagerPanel;
        }

        protected UserPreference UserPreference
        {
            get { return ContextManager.Current.SessionManager.UserPreference; }
        }

        private void DataPager_PreRender(object sender, EventArgs e)
        {
            try
            {
                // When the start row changed on an update page, ForceDirtyIfDirty is called before
                // the list is rebound.
                if (_isNewPage && this.Page is UpdateEntityBasePage)
                {
                    (this.Page as UpdateEntityBasePage).ForceDirtyIfDirty();
                }

                ListView.DataBind();
            }
            catch (Exception exc)
            {
                var basePage = this.Page as BasePage;
                if (basePage == null)
                {
                    throw exc;
                }
                // Rethrows, adding the page's id to the message. Outside a BasePage the original
                // exception is thrown again.
                throw new Exception("Source page: " + basePage.PageInfo.Id + ": " + exc.Message, exc);
            }

            // Saves the start row only when PreferenceId is set. DataBind reads it back on the
            // next first request.
            if(!string.IsNullOrEmpty(this.PreferenceId))
                UserPreference.SetValue(PreferenceId + StartRowIndex, _dataPager.StartRowIndex);
        }

        #endregion
    }
}
