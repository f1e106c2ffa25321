/*
 * Builds WebGrid instances that fall back to the current user's preferences for page size and sort
 * direction, and renders them with fixed list-view CSS classes. CreateGrid reads the session
 * preferences from ContextManager.Current before it constructs the grid. It then applies a sort
 * direction only when the request's query string carries none, so a sort direction sent by the
 * client wins. GetListViewHtml only appends classes and hands everything else to WebGrid.GetHtml.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Business;

namespace CymeVik.Web.UI.Core.Mvc
{
	/// <summary>
	/// Provides grids with enhanced features such as user preferences for sorting/paging
	/// </summary>
	public static class WebGridExtensions
	{
		public static WebGrid CreateGrid(IEnumerable<dynamic> source, string ajaxUpdateContainerId, string preferenceId = null,
			IEnumerable<string> columnNames = null, string defaultSort = null, SortDirection? sortDirection = null,
			int? rowsPerPage = null, bool canPage = true, bool canSort = true, string ajaxUpdateCallback = null,
			string fieldNamePrefix = null, string pageFieldName = null, string selectionFieldName = null,
			string sortFieldName = null, string sortDirectionFieldName = null)
		{
			// A rowsPerPage from the caller wins; otherwise the user's preferred item count is
			// used, so the cast below never sees null.
			rowsPerPage = rowsPerPage ?? ContextManager.Current.SessionManager.UserPreference.NumberOfItemsPerPage;

			if (preferenceId != null)
			{
                // The preference key is preferenceId plus ".SortDirection", so "orders" reads
                // "orders.SortDirection", with Ascending as the default. With no preferenceId and
                // no explicit direction, sortDirection stays null and WebGrid's own default
                // applies.
                sortDirection = sortDirection ?? ContextManager.Current.SessionManager.UserPreference.GetValue<SortDirection>(preferenceId + ".SortDirection", SortDirection.Ascending);
            }
			var grid = new WebGrid(source, columnNames, defaultSort, (int)rowsPerPage, canPage, canSort, ajaxUpdateContainerId,
			                       ajaxUpdateCallback, fieldNamePrefix, pageFieldName, selectionFieldName,
			                       sortFieldName, sortDirectionFieldName);
            // This check runs after construction because the grid resolves SortDirectionFieldName
            // from the field name arguments. A direction already in the query string is left in
            // place.
            if (sortDirection.HasValue && HttpContext.Current.Request.QueryString[grid.SortDirectionFieldName] == null)
            {
                grid.SortDirection = sortDirection.Value;
            }
            return grid;
		}

		/// <summary>
		/// List view table that listens to column selection.
		/// </summary>
		public static IHtmlString GetListViewHtml(this WebGrid helper,
			string tableStyle = null, string headerStyle = null, string footerStyle = null, string rowStyle = null, string alternatingRowStyle = null, string selectedRowStyle = null, string caption = null,
			bool displayHeader = true, bool fillEmptyRows = false, string emptyRowCellValue = null, IEnumerable<WebGridColumn> columns = null, IEnumerable<string> exclusions = null,
			WebGridPagerModes mode = (WebGridPagerModes.NextPrevious | WebGridPagerModes.Numeric), string firstText = null, string previousText = null, string nextText = null, string lastText = null,
			int numericLinksCount = 5, object htmlAttributes = null)
		{
			// Each style gets its fixed class appended, so "wide" becomes "wide TableListView",
			// and null yields only the fixed class. Header, row and alternating-row styles all
			// share BottomRow.
			tableStyle = tableStyle == null ? "TableListView" : tableStyle + " TableListView";
			headerStyle = headerStyle == null ? "BottomRow" : headerStyle + " BottomRow";
			rowStyle = rowStyle == null ? "BottomRow" : rowStyle + " BottomRow";
			alternatingRowStyle = alternatingRowStyle == null ? "BottomRow" : alternatingRowStyle + " BottomRow";

            return helper.GetHtml(tableStyle, headerStyle, footerStyle, rowStyle, alternatingRowStyle, selectedRowStyle, caption, displayHeader, fillEmptyRows,
				emptyRowCellValue, columns, exclusions, mode, firstText, previousText, nextText, lastText, numericLinksCount, htmlAttributes);
		}
	}
}
