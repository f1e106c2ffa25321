/*
 * Event data for table-of-contents navigation: the target page, the last page and a variable group
 * id, all fixed at construction.
 */
using System;

namespace CymeVik.Web.UI.App_Code {
	public class TableOfContentsEventArgs : EventArgs {
		public int LastPageNumber { get; private set; }
		public int PageNumber { get; private set; }
		public int VariableGroupId { get; private set; }

		public TableOfContentsEventArgs(int lastPageNumber, int pageNumber, int variableGroupId) {
			LastPageNumber = lastPageNumber;
			PageNumber = pageNumber;
			VariableGroupId = variableGroupId;
		}
	}
}
