/*
 * Carries request paging and sort options and converts them to the business paging type.
 */
using System;
using CymeVik.Common.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class PagingParametersModel {
		public int MaxItems { get; set; } = int.MaxValue;
		public int Start { get; set; }
		public string SortExpression { get; set; }
		public bool SortReversed { get; set; }

		/// <summary>
		/// MaxItems defaults to int.MaxValue, so an unset value becomes 1000, while 50 stays 50.
		/// </summary>
		public PagingParameters ToBusinessObject() {
			return new PagingParameters {
				MaxItems = Math.Min(MaxItems, 1000),
				Start = Start,
				SortExpression = SortExpression,
				SortReversed = SortReversed
			};
		}
	}
}
