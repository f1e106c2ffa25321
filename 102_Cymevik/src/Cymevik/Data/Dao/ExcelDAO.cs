using System.Collections.Generic;
using System.Data;
using System.IO;

using SpreadsheetGear;

using CymeVik.Core.Data;

namespace CymeVik.Data.Dao
{
	// methods in this class should be named for the Sql Stored Procedures they execute
	// NOTE:  this DAO is not associated with a table
	public static class ExcelDAO
	{
		/// <summary>
		/// Creates and populates a <see cref="DataSet"/> for any Worksheets in the Excel Workbook.
		/// </summary>
		public static DataSet GetData( Stream excelStream )
		{
			SpreadsheetGear.IWorkbook workbook = SpreadsheetGear.Factory.GetWorkbookSet().Workbooks.OpenFromStream( excelStream );

			return CreateDataSet( workbook );
		}

		private static DataSet CreateDataSet( IWorkbook workbook )
		{
			DataSet dataSet = new DataSet();

			foreach( IWorksheet worksheet in workbook.Worksheets )
			{
				IList<int> columnsToInclude = new List<int>();
				DataTable nestedTable = ExcelUtils.CreateTable( worksheet, columnsToInclude );
				if( nestedTable != null ) dataSet.Tables.Add( nestedTable );
				ExcelUtils.PopulateTable( nestedTable, worksheet, columnsToInclude );
			}

			return dataSet;
		}
	}
}
