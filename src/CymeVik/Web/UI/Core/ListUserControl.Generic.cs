/*
 * Typed base for list controls. It pulls its rows from the GetData event each time List is read
 * and binds them to the decorated list view. It can also filter rows with a predicate and
 * highlight the current search terms in displayed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core
{
	public abstract class ListUserControl<T> : ListUserControl

	{
		private readonly TextHighlighter _highligter = new TextHighlighter();
		private readonly TextSearcher _textSearcher = new TextSearcher(true);

		public TextHighlighter Highligter
		{
			get { return _highligter; }
		}

		protected TextSearcher TextSearcher
		{
			get { return _textSearcher; }
		}

		/// <summary>
		///     GetData returns all of the data items to be displayed in the ListView.
		/// </summary>
		public event GetDataDelegate<List<T>> GetData;

		public List<T> List
		{
			// Every read calls the handler again, so binding and searching each fetch the data
			// anew.
			get
			{
				// Get all the properies needed for this control.
				if (GetData == null)
					throw new Exception("GetData event needs to be handled.");

				var entityList = GetData();

				return entityList;
			}
		}

		public override void DataBind()
		{
			var listView = GetListView();

			listView.DataSource = List;

			base.DataBind();
		}

		protected string HighlightSearchResults(string text)
		{
			return Highligter.HighlightMatches(text, TextSearcher.SearchTerms);
		}

		protected void PerformSearch(string searchText, Func<T, bool> predicate)
		{
			TextSearcher.Filter = searchText;
			// The predicate runs over a fresh List from GetData, and the filtered result is bound
			// directly on the list view, bypassing this control's DataBind override.
			GetListView().DataSource = List.Where(predicate).ToList();
			GetListView().DataBind();
		}
	}
}
