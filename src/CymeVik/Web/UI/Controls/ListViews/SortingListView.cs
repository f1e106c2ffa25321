/*
 * Adds sorting of the in-memory data source to the paging list. Sort expression and direction live
 * in ViewState and, when PreferenceId is set, in user preferences. A Sorting event from the inner
 * list sets or toggles them, stores them and rebinds. OnDataBound reloads the stored values,
 * updates the ListHeaderButton indicators and sorts the data source without binding again. The
 * optional PostSort handler can replace the sorted data before it is bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Utils;
using System.Linq;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class SortingListView <T> : PagingListView <T>
    {
        #region Constructors

        #endregion

        #region Public Events

        public event PostSortDelegate PostSort;

        /// <summary>
        /// Gets the sorted data and returns what should become the data source.
        /// </summary>
        public delegate IEnumerable <T> PostSortDelegate(IEnumerable <T> dataSource);

        #endregion

        #region Properties

        public SortDirection SortDirection
        {
            get
            {
                if (ViewState["SortDirection"] != null)
                {
                    return (SortDirection) ViewState["SortDirection"];
                }

                // With nothing stored yet, the direction is Ascending.
                return SortDirection.Ascending;
            }
            set { ViewState["SortDirection"] = value; }
        }

        public string SortExpression
        {
            get { return (string) ViewState["SortExpression"]; }
            set { ViewState["SortExpression"] = value; }
        }

        private static bool IsDataSetType
        {
            // True for DataRow and its subclasses, such as typed dataset rows, which need their
            // own sort routine.
            get { return typeof (DataRow).IsAssignableFrom(typeof (T)); }
        }

        #endregion

        #region Overrides

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            ListView.Sorting += ListView_Sorting;
        }

        protected override void OnDataBound(EventArgs e)
        {
            if (!string.IsNullOrEmpty(PreferenceId))
            {
                // Stored preferences replace the ViewState values on each bind, but only when they
                // are non-empty.
                var sortExpression = UserPreference.GetValue (PreferenceId + ".SortExpression", "");
              
                if (!string.IsNullOrEmpty (sortExpression))
                {
                    SortExpression = sortExpression;
                }

                var sortDirection = UserPreference.GetValue (PreferenceId + ".SortDirection", "");
                if (!string.IsNullOrEmpty (sortDirection))
                {
                    // Enum.Parse throws when the stored text is not a SortDirection name.
                    SortDirection = (SortDirection)Enum.Parse (typeof (SortDirection), sortDirection);
                }
            }
            
            if (!string.IsNullOrEmpty(SortExpression))
            {
                ShowSortIndicator();
            }

            if (!string.IsNullOrEmpty(SortExpression))
            {
                // Sorts the data source again without rebinding, which would otherwise run the
                // paging logic a second time.
                Sort(false);
            }

            base.OnDataBound(e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Header buttons are part of the layout, so indicators are refreshed whenever the
            // layout is created.
            ListView.LayoutCreated += ListView_LayoutCreated;
        }

        #endregion

        #region Helper

        private void ShowSortIndicator()
        {
            IList <ListHeaderButton> buttons = ControlUtils.FindAllControls <ListHeaderButton>(this);
            foreach (var button in buttons)
            {
                // The matching button shows the direction and every other button is reset, so at
                // most the matching buttons show an indicator.
                if (button.SortExpression == SortExpression)
                {
                    button.SetSortIndicator(SortDirection);
                }
                else
                {
                    button.ResetSortIndicator();
                }
            }
        }

        private void Sort(bool performDataBind)
        {
            if (string.IsNullOrEmpty(SortExpression))
            {
                return;
            }

            string sortExpression = SortExpression;

            if (SortDirection == SortDirection.Descending)
            {
                // Descending is expressed by reversing the expression itself rather than by a
                // separate flag.
                sortExpression = LinqUtils.ReverseSortDirection(SortExpression);
            }

            try
            {
                // A typed sequence is tried first. A non-generic IEnumerable falls back to the
                // untyped sort, and any other data source is left unsorted.
                var enumerable = ListView.DataSource as IEnumerable <T>;

                if (enumerable != null)
                {
                    ListView.DataSource = IsDataSetType ?
                        LinqUtils.SortCollectionOfDataRows <T>(enumerable.Cast <DataRow>(), sortExpression)
                        :
                        LinqUtils.SortCollection(enumerable, sortExpression);
                }
                else
                {
                    var collection = ListView.DataSource as IEnumerable;
                    if (collection != null)
                    {
                        ListView.DataSource = LinqUtils.SortCollection(collection, sortExpression);
                    }
                }
            }
            catch (Exception)
            {
                // A failing sort clears and persists the stored preferences so the next request
                // does not repeat it, then rethrows.
                UserPreference.SetValue<string>(PreferenceId + ".SortDirection", null);
                UserPreference.SetValue<string>(PreferenceId + ".SortExpression", null);
                UserPreference.Preferences.PersistChanges();
                
                throw;
            }

            ShowSortIndicator();

            if (PostSort != null && ListView.DataSource != null)
            {
                // The data source is cast to IEnumerable<T>, so the cast throws for a source that
                // is only an untyped IEnumerable.
                ListView.DataSource = PostSort((IEnumerable <T>) ListView.DataSource);
            }

            if (performDataBind)
            {
                // Calls PagingListView.DataBind directly.
                base.DataBind();
            }
        }

        #endregion

        #region Event Methods

        private void ListView_LayoutCreated(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(SortExpression))
            {
                ShowSortIndicator();
            }
        }
        
        private void ListView_Sorting(object sender, ListViewSortEventArgs e)
        {
            if (SortExpression == e.SortExpression)
            {
                // Clicking the current column flips the direction: two clicks on one column give
                // Ascending and then Descending. A new column always starts Ascending.
                SortDirection = SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            }
            else
            {
                SortExpression = e.SortExpression;
                SortDirection = SortDirection.Ascending;
            }

            if (!string.IsNullOrEmpty(PreferenceId))
            {
                UserPreference.SetValue(PreferenceId + ".SortDirection", SortDirection);
                UserPreference.SetValue(PreferenceId + ".SortExpression", SortExpression);
            }

            // Rebinds through PagingListView so the data is reloaded.
            base.DataBind();
        }

        #endregion
    }
}
