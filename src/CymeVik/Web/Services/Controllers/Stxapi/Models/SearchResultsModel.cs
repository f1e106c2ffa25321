/*
 * Builds paged, optionally sorted result sets from request query strings. Create reads query,
 * start, maxItems, sortExpression and sortReversed, then clamps the page size. It hands all items
 * to the generic model, which counts, sorts, reverses, skips and takes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net.Http;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class SearchResultsModel {
		private static T GetQueryValue<T>(IEnumerable<KeyValuePair<string,string>> query, string parameter, T defaultValue) {
			// Keys match case-insensitively. An absent key yields a pair with a null Value, so the
			// default is returned, and a key given twice makes SingleOrDefault throw.
			var nameValuePair = query.SingleOrDefault(v => v.Key.Equals(parameter, StringComparison.OrdinalIgnoreCase));
			if(nameValuePair.Value == null) return defaultValue;
			return (T)DataTypeConvert.Convert(nameValuePair.Value, typeof(T));
		}

		public static SearchResultsModel<T> Create<T>(HttpRequestMessage request, IEnumerable<T> items, int maxItemsBeforeForcedPaging = 500) {
			var query = request.GetQueryNameValuePairs();
			var queryText = GetQueryValue(query, "query", "");
			var start = GetQueryValue(query, "start", 0);
			var numberOfItems = GetQueryValue(query, "maxItems", maxItemsBeforeForcedPaging);
			// A page size above the limit is clamped and flagged. With the default limit of 500,
			// maxItems=800 gives 500 with MaxRecordsReached true, while 500 or an absent value
			// gives false.
			var maxRecordsReached = numberOfItems > maxItemsBeforeForcedPaging;
			numberOfItems = numberOfItems > maxItemsBeforeForcedPaging ? maxItemsBeforeForcedPaging : numberOfItems;
			var sortExpression = GetQueryValue(query, "sortExpression", "");
			var sortReversed = GetQueryValue(query, "sortReversed", "");

			
			return new SearchResultsModel<T>(queryText, start, numberOfItems, maxRecordsReached, sortExpression, sortReversed.ToLower() == "true", items.ToList());
		}
	}

	public class SearchResultsModel<T> {
		public int Start { get; set; }
		public int Count { get; set; }
		public bool MaxRecordsReached { get; set; }
		public string SortExpression { get; set;}
		public bool SortReversed { get; set;}
		public IEnumerable<T> Results { get; set; }
		public string Query { get; set; }

		public SearchResultsModel() {
		}

		public SearchResultsModel(string query, int start, int maxItems, int totalItemCount, bool maxRecordsReached, IList<T> results) {
			Query = query;
			Start = start;
			Count = totalItemCount;
			MaxRecordsReached = maxRecordsReached;
			Results = results;
		}

		public SearchResultsModel(string query, int start, int maxItems, bool maxRecordsReached, string sortExpression, bool sortReversed, IList<T> results) {
			Query = query;
			Start = start;
			// Count is taken before paging, so it holds the total. For example, 120 results with
			// start 100 and maxItems 50 give Count 120 and the last 20 items.
			Count = results.Count;
			MaxRecordsReached = maxRecordsReached;
			Results = results;

			if(!string.IsNullOrEmpty(sortExpression)) {
				Results = Results.SortCollection(sortExpression);
				if(sortReversed) {
					Results = Results.Reverse();
				}
			}

			Results = Results.Skip(start);

			Results = Results.Take(maxItems);
		}
	}
}
