/*
 * Tests that copying a form group onto its data row keeps the required-field indicator flag, and
 * that a custom date exports as an Excel date.
 */
using System;
using CymeVik.Business.Core.Excel;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Data.Xsd;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class FormGroupSaveAndExcelExportTests
    {
        /// <summary>
        /// Worksheet row type whose only property is the custom date type, filled from a DateTime.
        /// </summary>
        public class Visit
        {
            public CymeVikDate VisitDate { get; set; }
        }

        [Fact]
        public void AQuickEditSaveKeepsTheRequiredFieldIndicatorSetting()
        {
            var row = (VariableGroupLinkDataSet.VariableGroupRow)new VariableGroupLinkDataSet().Tables["VariableGroup"].NewRow();

            new SLCVariableGroup { Name = "Vitals", DisplayRequiredFieldIndicators = true, LastUpdateDate = DateTime.Today }.CopyTo(row);

            Assert.True(row.DisplayRequiredFieldIndicators);
        }

        [Fact]
        public void ACustomDateIsExportedAsAnExcelDate()
        {
            var creator = new ExcelCreator();

            creator.AddWorksheet("Visits", typeof(Visit), new object[] { new Visit { VisitDate = new DateTime(2020, 3, 1) } }, null);

            // 43891 is the Excel serial number of that date, so the cell holds a number rather
            // than text.
            Assert.Equal(43891.0, creator.Workbook.Worksheets[0].Cells[1, 0].Value);
        }
    }
}
