/*
 * Static helpers for spreadsheet imports: GetExcelMetaData maps each table name from ExcelDAO to
 * its column names, and TrimExcelSheetName strips a sheet name's decoration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Imports
{
	public class ImportUtils
	{
		/// <summary>
		/// Trims whitespace, then drops the last character, plus both single quotes when quoted:
		/// "'Sheet 1$'" (10 chars) gives Substring(1, 7) = "Sheet 1", and "Sheet1$" gives "Sheet1".
		/// Empty input, or a quoted name under three characters, makes Substring throw.
		/// </summary>
		public static string TrimExcelSheetName(string sheetName)
		{
			sheetName = sheetName.Trim();

			if (sheetName.StartsWith("'") && sheetName.EndsWith("'"))
			{
				return(sheetName.Substring(1, sheetName.Length - 3));
			}
			
			return(sheetName.Substring(0, sheetName.Length - 1));
		}

		public static IDictionary<string, IList<string>> GetExcelMetaData(string excelFileName)
		{
			DataTable tables = ExcelDAO.GetTablesList(excelFileName);

			// Returns null, not an empty map, when the workbook has no tables.
			if (tables.Rows.Count == 0) return(null);

			IDictionary<string, IList<string>> excelMetaData = new Dictionary<string, IList<string>>(tables.Rows.Count);

			foreach (DataRow row in tables.Rows)
			{
				string tableName = (string) row["TABLE_NAME"];
				DataTable columns = ExcelDAO.GetColumnsList(excelFileName, tableName);

				IList<string> columnList = CreateColumnList(columns);

				excelMetaData.Add(tableName, columnList);
			}

			return(excelMetaData);
		}

		private static IList<string> CreateColumnList(DataTable columns)
		{
			IList<string> columnList = new List<string>(columns.Rows.Count);

			foreach (DataRow row in columns.Rows)
			{
				string columnName = (string) row["COLUMN_NAME"];

				// Columns whose name starts with '#' are left out; an empty name would throw on
				// the index.
				if (columnName[0] != '#')
				{
					columnList.Add(columnName);
				}
			}

			return(columnList);
		}

		private ImportUtils() {}
	}
}
