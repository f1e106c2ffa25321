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

		/// <summary>
		/// The sheet's data as read by <see cref="ExcelUtils.CreateDataTable"/>; a sheet name may
		/// carry the trailing "$" of the sheet list. Null for a missing or empty sheet.
		/// </summary>
		public static DataTable GetTableData( string excelFileName, string sheetName )
		{
			return ExcelUtils.CreateDataTable( OpenWorkbook( excelFileName ), sheetName.TrimEnd( '$' ) );
		}

		/// <summary>
		/// One row per worksheet, its name in TABLE_NAME followed by "$", the form the old OLE DB
		/// schema list gave and the callers strip.
		/// </summary>
		public static DataTable GetTablesList( string excelFileName )
		{
			DataTable tables = new DataTable( "Tables" );
			tables.Columns.Add( "TABLE_NAME", typeof( string ) );
			foreach( IWorksheet worksheet in OpenWorkbook( excelFileName ).Worksheets )
			{
				tables.Rows.Add( worksheet.Name + "$" );
			}
			return tables;
		}

		/// <summary>
		/// One row per column of the sheet, its header in COLUMN_NAME.
		/// </summary>
		public static DataTable GetColumnsList( string excelFileName, string tableName )
		{
			DataTable columns = new DataTable( "Columns" );
			columns.Columns.Add( "COLUMN_NAME", typeof( string ) );
			DataTable table = GetTableData( excelFileName, tableName );
			if( table != null )
			{
				foreach( DataColumn column in table.Columns )
				{
					columns.Rows.Add( column.ColumnName );
				}
			}
			return columns;
		}

		private static IWorkbook OpenWorkbook( string excelFileName )
		{
			using( Stream stream = File.OpenRead( excelFileName ) )
			{
				return SpreadsheetGear.Factory.GetWorkbookSet().Workbooks.OpenFromStream( stream );
			}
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
