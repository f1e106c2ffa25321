/*
 * Renders a table's rows grouped into thead, tbody and tfoot elements by each row's TableSection,
 * opening a new group whenever the section advances.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class MatrixTableControl : Table
	{
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Rows.Count > 0)
			{
				TableRowSection lastRowSection = TableRowSection.TableHeader;
				bool tableOpen = false;
				foreach (TableRow row in Rows)
				{
					// A group starts when the section value rises, or at the first header row; a
					// row in a lower section than the current one stays inside the group already
					// open.
					if (lastRowSection < row.TableSection || row.TableSection == TableRowSection.TableHeader && !tableOpen)
					{
						if (tableOpen)
						{
							writer.RenderEndTag();
						}
						lastRowSection = row.TableSection;
						tableOpen = true;
						switch (lastRowSection)
						{
							case TableRowSection.TableHeader:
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
					if (row.TableSection != TableRowSection.TableHeader)
					{
						row.RenderControl(writer);
					}
					else
					{
						// Header rows write only their cells and no tr, so their cells go straight
						// inside thead.
						foreach (TableCell cell in row.Cells)
						{
							cell.RenderControl(writer);
						}
					}
				}
				writer.RenderEndTag();
			}
		}
	}
}
