/*
 * Renders cross-tab export data as HTML, either as a full bordered document for file export or as
 * a styled table fragment with thead and tbody for previews. Both paths write a header row from
 * the metadata column names and then stream data rows from the data's row cursor, with every name
 * and value HTML-encoded.
 */
#region

using System.Text;
using System.Web;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Web.UI.Exporters
{
    public static class HtmlExporter
    {
        public static string Export(DataSetCrossTabData data)
        {
            // int.MaxValue acts as no row limit.
            return Export(data, int.MaxValue);
        }

        public static string Export(DataSetCrossTabData data, int maxRowsToPreview)
        {
            var html = new StringBuilder(2000);

            html.Append("<html><body><table border='1' cellspacing='0' cellpadding='2'>");

            AddHeaderRow(html, data);
            AddDataRows(html, data, maxRowsToPreview);

            html.Append("</table></body></html>");

            return html.ToString();
        }

        /// <summary>
        /// Unlike Export, emits only a table with the DataSetExportTable class and plain header
        /// cells, for embedding in a page.
        /// </summary>
        public static string GetExportTable(DataSetCrossTabData data, int maxRowsToPreview)
        {
            var html = new StringBuilder(2000);

            html.Append("<table class='DataSetExportTable'>");

            //Header
            html.Append("<thead><tr>");

            int numCols = data.MetaData.NumberOfColumns;
            var metadataColumns = data.MetaData.Columns;

            for (int i = 0; i < numCols; i++)
            {
                var colName = metadataColumns[i].ColumnName;
                html.Append("<td>").Append(HttpUtility.HtmlEncode(colName)).Append("</td>");
            }

            html.Append("</tr></thead><tbody>");
            AddDataRows(html, data, maxRowsToPreview);
            html.Append("</tbody></table>");

            return html.ToString();
        }

        /// <summary>
        /// Values are read in row-major order, numCols per row, via HasAnotherRow and GetNextValue.
        /// The limit check runs after HasAnotherRow, so a limit of 3 writes rows 0 to 2 and stops
        /// on the fourth check, and a limit of 0 writes no rows.
        /// </summary>
        private static void AddDataRows(StringBuilder html, DataSetCrossTabData data, int maxRowsToPreview)
        {
            int numCols = data.MetaData.NumberOfColumns;

            var i = 0;
            while (data.HasAnotherRow())
            {
                if (i == maxRowsToPreview)
                {
                    break;
                }

                html.Append("<tr>");
                for (int j = 0; j < numCols; j++)
                {
                    string val = data.GetNextValue();

                    // Empty values become a non-breaking space so the cell is not written empty.
                    if (StringUtils.IsEmpty(val))
                        html.Append("<td>&nbsp;</td>");
                    else
                        html.Append("<td>" + HttpUtility.HtmlEncode(val) + "</td>");
                }
                html.Append("</tr>");

                i++;
            }
        }

        private static void AddHeaderRow(StringBuilder html, DataSetCrossTabData data)
        {
            html.Append("<tr>");

            int numCols = data.MetaData.NumberOfColumns;
            for (int i = 0; i < numCols; i++)
            {
                string colName = data.MetaData.Columns[i].ColumnName;
                html.Append("<td nowrap><b>").Append(HttpUtility.HtmlEncode(colName)).Append("</b></td>");
            }

            html.Append("</tr>");
        }
    }
}
