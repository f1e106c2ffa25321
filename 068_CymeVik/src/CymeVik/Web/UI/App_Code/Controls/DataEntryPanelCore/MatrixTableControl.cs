using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    /// <summary>
    /// Table that groups its rows into thead, tbody and tfoot by each row's TableSection.
    /// </summary>
    public class MatrixTableControl : Table
    {
        // Ovewrite the RenderContents method to perform custom rendering of the Table.
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Render only if the table contains any TableRow objects.
            TableRowCollection rows = Rows;
            if (rows.Count > 0)
            {
                // Initialize the current section state to 'TableHeader'. This is 
                // initially used with the 'TableRow.TableSection' property of each row in the collection.
                TableRowSection trs = TableRowSection.TableHeader;
                bool sectionWritten = false;

                foreach (TableRow row in rows)
                {
                    // Table rows can optionally declare which "group" they belong to in the table.
                    // This is done via the <tr runat="server"> tags, which can denote "Header", "Footer" or "Body".

                    // Rows that do not have a specific section declared are considered to be part of
                    // the 'current' section. Since we are rendering the table to the client, we need to output
                    // the rows that belong to a particular section whenver the 'current' section has changed.

                    // If a render state change is needed, we write out the closing tag of the previous section
                    // and the opening tag of the current section.
                    TableRowSection current = row.TableSection;
                    // Sections only advance in enum order: header, then body, then footer. A row
                    // whose section is lower than the current one stays in the current section. A
                    // header row after body rows is rendered inside tbody as bare cells. The
                    // second test opens thead for a leading header row, since trs starts at
                    // TableHeader.
                    if ((trs < current) || ((current == TableRowSection.TableHeader) && !sectionWritten))
                    {
                        // The first section has no predecessor to close.
                        if (sectionWritten)
                        {
                            writer.RenderEndTag();
                        }
                        trs = current;
                        sectionWritten = true;
                        // Output begin tag of the current section
                        switch (trs)
                        {
                            case TableRowSection.TableHeader:
                                // Normally the <thead> element is supposed to be printed on every page.
                                // Most browsers ignore this. Instead, IE 5.5+ uses a vendor-specific style rule. 
                                // We're using that here (that's why it appears to fail under Netscape when styles are turned off)
                                writer.AddAttribute("style", "display: table-header-group");
                                writer.RenderBeginTag(HtmlTextWriterTag.Thead);
                                break;
                            case TableRowSection.TableBody:
                                writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
                                break;
                            case TableRowSection.TableFooter:
                                writer.RenderBeginTag(HtmlTextWriterTag.Tfoot);
                                break;
                        }
                    }
                    // Call TableRow.Render to output the rows content. Notice we don't
                    // call RenderControl which would also output the tag.
                    // Rows in the header section output only their cells, without the <tr> tag.
                    if (current != TableRowSection.TableHeader)
                    {
                        row.RenderControl(writer);
                    }
                    else // TableRowSection.TableHeader
                    {
                        TableCellCollection cells = row.Cells;
                        foreach (TableCell cell in cells)
                        {
                            cell.RenderControl(writer);
                        }
                    }
                }
                // Close final section tag if needed.
                writer.RenderEndTag();
            }
        }
    }
}
