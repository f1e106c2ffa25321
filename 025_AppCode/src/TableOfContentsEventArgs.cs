/*
 * Event data for a table-of-contents navigation, carrying the target page, last page number and a
 * variable group id, all fixed at construction.
 */
using System;

public class TableOfContentsEventArgs : EventArgs
{
    public int LastPageNumber { get; private set; }
    public int PageNumber { get; private set; }
    public int VariableGroupId { get; private set; }

    public TableOfContentsEventArgs(int lastPageNumber, int pageNumber, int variableGroupId)
    {
        LastPageNumber = lastPageNumber;
        PageNumber = pageNumber;
        VariableGroupId = variableGroupId;
    }
}
