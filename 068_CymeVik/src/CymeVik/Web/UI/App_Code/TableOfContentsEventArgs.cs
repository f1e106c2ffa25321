/*
 * Event arguments that carry the last page number, the new page number and a variable group id
 * from a table of contents event. All three are fixed by the constructor, because their setters
 * are private.
 */
namespace CymeVik.Web.UI.App_Code {
    using System;
    using System.Diagnostics.CodeAnalysis;

    ////-------------------------------------------------------------------
    ///<summary>
    ///   This object contains the arguments passed in an event.
    ///</summary>
    ////-------------------------------------------------------------------
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "This is an event args, and should be named as such.")]
    public class TableOfContentsEventArgs : EventArgs {
        public int LastPageNumber { get; private set; }
        /// <summary>
        /// Read by BaseTableOfContents_NewPage in DataEntryUpdateBasePage, which copies it into the
        /// data entry panel's PageNumber.
        /// </summary>
        public int PageNumber { get; private set; }
        public int VariableGroupId { get; private set; }

        public TableOfContentsEventArgs(int lastPageNumber, int pageNumber, int variableGroupId) {
            this.LastPageNumber = lastPageNumber;
            this.PageNumber = pageNumber;
            this.VariableGroupId = variableGroupId;
        }
    }
}
