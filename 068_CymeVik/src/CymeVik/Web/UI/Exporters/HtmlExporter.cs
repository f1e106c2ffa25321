/*
 * Writes cross-tab export data as an HTML table. Header cells come from the column metadata and
 * data cells are read one value at a time from the data's row cursor. Export produces a full
 * bordered HTML document, while GetExportTable produces a bare table with a CSS class, a thead and
 * a tbody for embedding. All text is HTML-encoded, and the number of data rows can be capped for
 * previews.
 */
using System.Text;
using System.Web;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Exporters
{
    public static class HtmlExporter
    {
        public static string Export(DataSetCrossTabData data)
        {
            // int.MaxValue serves as the row cap, which in practice means every row is written.
            return Export(data, int.MaxValue);
        }

        public static string Export(DataSetCrossTabData data, int maxRowsToPreview)
        {
            var html = new StringBuilder(2000);

            html
                .Append("<html>")
                .Append("<body><table border='1' cellspacing='0' cellpadding='2'>");

            AddHeaderRow(html, data);
            AddDataRows(html, data, maxRowsToPreview);

            html.Append("</table></body></html>");

            return html.ToString();
        }

        public static string GetExportTable(DataSetCrossTabData data, int maxRowsToPreview)
        {
            var html = new StringBuilder(2000);
            // No html or body wrapper and no border attributes here; styling is left to the
            // DataSetExportTable class.
            html.Append("<table class='DataSetExportTable'>");
            html.Append("<thead><tr>");
            int numberOfColumns = data.MetaData.NumberOfColumns;
            var columns = data.MetaData.Columns;
            for (int i = 0; i < numberOfColumns; ++ i)
            {
                var columnName = columns[i].ColumnName;
                html.Append("<td>").Append(HttpUtility.HtmlEncode(columnName)).Append("</td>");
            }
            html.Append("</tr></thead><tbody>");
            AddDataRows(html, data, maxRowsToPreview);
            html.Append("</tbody></table>");

            return html.ToString();
        }

        /// <summary>
        /// Values are read in order, so exactly NumberOfColumns values must be taken per row to
        /// stay aligned with the columns.
        /// </summary>
        private static void AddDataRows(StringBuilder html, DataSetCrossTabData data, int maxRowsToPreview)
        {
            int numberOfColumns = data.MetaData.NumberOfColumns;
            int count = 0;

            while (data.HasAnotherRow())
            {
                // The cap is checked before a row is written. With maxRowsToPreview 2 and five
                // rows, rows one and two are written, and the third pass returns here. A cap of 0
                // writes no rows.
                if (count == maxRowsToPreview)
                {
                    return;
                }

                html.Append("<tr>");

                for (int column = 0; column < numberOfColumns; ++ column)
                {
                    string value = data.GetNextValue();
                    if (StringUtils.IsEmpty(value))
                    {
                        // Empty values get a non-breaking space so the cell is not empty.
                        html.Append("<td>&nbsp;</td>");
                    }
                    else
                    {
                        // Encoding keeps characters such as < and & in the data from being read as
                        // markup.
                        html.Append("<td>" + HttpUtility.HtmlEncode(value) + "</td>");
                    }
                }

                html.Append("</tr>");

                count ++;
            }
        }

        private static void AddHeaderRow(StringBuilder html, DataSetCrossTabData data)
        {
            html.Append("<tr>");

            int numberOfColumns = data.MetaData.NumberOfColumns;
            for (int column = 0; column < numberOfColumns; ++ column)
            {
                string name = data.MetaData.Columns[column].ColumnName;
                // nowrap keeps each column name on one line.
                html.Append("<td nowrap><b>").Append(HttpUtility.HtmlEncode(name)).Append("</b></td>");
            }

            html.Append("</tr>");
        }
    }
}
