/*
 * Checks that DataDictionaryUtils.GetValue returns the caller's default when a cell is blank.
 */
using System;
using System.Data;
using CymeVik.Business.ImportExport.DataDictionary;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class DataDictionaryUtilsTests
    {
        [Fact]
        public void AnEmptyCellGivesTheCallersDefault()
        {
            var table = new DataTable();
            table.Columns.Add("Active");
            table.Columns.Add("Exportable");
            // One cell holds an empty string and the other holds DBNull, so both kinds of blank
            // cell must fall back to the default of true.
            var row = table.Rows.Add("", DBNull.Value);

            Assert.True(DataDictionaryUtils.GetValue(row, "Active", true));
            Assert.True(DataDictionaryUtils.GetValue(row, "Exportable", true));
        }
    }
}
