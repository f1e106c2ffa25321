using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Utils;
using System.Collections;

namespace CymeVik.Web.UI.Controls.ListViews
{
    /// <summary>
    /// Adds header-click sorting with the direction and expression kept in ViewState and in user
    /// preferences.
    /// </summary>
    public class SortingListView<T> : PagingListView<T>
    {
        /// <summary>
        /// Current sort direction 
        /// </summary>
        public SortDirection SortDirection
        {
            get
            {
                if (ViewState["SortDirection"] != null)
                    return (SortDirection)ViewState["SortDirection"];
                else
                    return SortDirection.Ascending;
            }
            set
            {
                ViewState["SortDirection"] = value;
            }
        }
        
        public string SortExpression
        {
            get { return (string)ViewState["SortExpression"]; }
            set { ViewState["SortExpression"] = value; }
        }

        private static bool IsDataSetType
        {
            // DataRow collections need the row-aware sort path.
            get { return typeof(DataRow).IsAssignableFrom(typeof(T)); }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            ListView.Sorting += ListView_Sorting;
        }

        /// <summary>
        /// Saved preferences override the ViewState sort values on every data bind when a
        /// PreferenceId is set.
        /// </summary>
        protected override void OnDataBound(EventArgs e)
        {
            if (!string.IsNullOrEmpty(PreferenceId))
            {
                // restore previous user setting
                string sortExpression = UserPreference.GetValue(PreferenceId + ".SortExpression", "");

                if (!string.IsNullOrEmpty(sortExpression))
                    SortExpression = sortExpression;

                string sortDirection = UserPreference.GetValue(PreferenceId + ".SortDirection", "");

                // Enum.Parse throws on a stored name that is not a SortDirection member.
                if (!string.IsNullOrEmpty(sortDirection))
                    SortDirection = (SortDirection)Enum.Parse(typeof(SortDirection), sortDirection);
            }

            // Only show indicator if list has been sorted before
            if (!string.IsNullOrEmpty(SortExpression))
                ShowSortIndicator();
            
            // check to see if list has been sorted before
            if (!string.IsNullOrEmpty(SortExpression))
                Sort(false);

            base.OnDataBound(e);
        }
        
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            ListView.LayoutCreated += ListView_LayoutCreated;
        }
        
        private void ShowSortIndicator()
        {
            IList<ListHeaderButton> sortButtons = ControlUtils.FindAllControls<ListHeaderButton>(this);

            foreach (ListHeaderButton button in sortButtons)
            {
                if (button.SortExpression == SortExpression)
                    button.SetSortIndicator(SortDirection);
                else
                    button.ResetSortIndicator();
            }
        }

        /// <summary>
        /// Reorders the current DataSource in place. Pass false when already inside a bind, to
        /// avoid re-entering DataBind.
        /// </summary>
        private void Sort(bool performDataBind)
        {
            // if we don't have a valid SortExpression, we don't need to go any further
            if (string.IsNullOrEmpty(SortExpression))
                return;

            string sortExpression = SortExpression;

            // handle descending sorts by reversing the sort expression direction (!)
            if (SortDirection == SortDirection.Descending)
                sortExpression = LinqUtils.ReverseSortDirection(SortExpression);
            
            // Perform the DataBind, figure out if the DataSource can be sorted before calling
            // the LinqUtil sorting method
            try
            {
                var enumerableList = this.ListView.DataSource as IEnumerable<T>;
                if (enumerableList != null)
                {
                    ListView.DataSource = IsDataSetType
                        ? LinqUtils.SortCollectionOfDataRows<T>(enumerableList.Cast<DataRow>(), sortExpression) 
                        : LinqUtils.SortCollection(enumerableList, sortExpression);
                }
                else
                {
                    var list = this.ListView.DataSource as IEnumerable;
            
                    if (list != null)
                        ListView.DataSource = LinqUtils.SortCollection(list, sortExpression);
                }
            }
            catch (Exception)
            {
                // reset user preference so that any further attempts to sort don't fail
                UserPreference.SetValue<string>(PreferenceId + ".SortDirection", null);
                UserPreference.SetValue<string>(PreferenceId + ".SortExpression", null);
                UserPreference.Preferences.PersistChanges();
            
                throw;
            }

            ShowSortIndicator();
            
            // Performing a databind at additional times can cause stack overflow exceptions
            // specifically: having more then 1 sorting listview on a page, and sorting it. (REFACTOR 263)
            if (performDataBind)
                DataBind();
        }

        private void ListView_LayoutCreated(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(SortExpression))
                ShowSortIndicator();
        }

        /// <summary>
        /// Clicking the current column flips the direction; clicking a new column starts ascending.
        /// </summary>
        private void ListView_Sorting(object sender, ListViewSortEventArgs e)
        {
           
            if (SortExpression == e.SortExpression)
            {
                // alternate ascending and descending directions
                SortDirection = (SortDirection == SortDirection.Ascending) ? SortDirection.Descending : SortDirection.Ascending;
            }
            else
            {
                // always default to ascending when a new sortexpression is given
                SortExpression = e.SortExpression;
                SortDirection = SortDirection.Ascending;
            }

            if (!string.IsNullOrEmpty(PreferenceId))
            {
                UserPreference.SetValue(PreferenceId + ".SortDirection", SortDirection);
                UserPreference.SetValue(PreferenceId + ".SortExpression", SortExpression);
            }

            DataBind();
        }        
    }
}
