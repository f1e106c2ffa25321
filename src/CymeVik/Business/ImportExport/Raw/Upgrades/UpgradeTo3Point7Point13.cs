using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class handles upgrading a raw export zip file from 3.7.12 to 3.7.13 programmatically.
	/// At this moment (3.7.13), our version number scheme is Major.Minor.Revision where either the
	/// minor or revision can be as high as 99 (ex: 3.10.10, 3.7.99, etc.)
	/// 
	/// Click on the commit number in GitHub (see commit history in GitHub) to see all of the changes
	/// made in each code base. These changes made in GitHub can be used to help figure out how to upgrade
	/// each version.  We are updating and upgrading this for 3.7.13 as follows:
	/// 
	///		1) New Variable table fields (RawUpgradeTo3Point7Point13)
	///	
	///  The template for these files are taken from RawUpgradeTo3Point7Point13-localhost.zip in page 7 
	///  of the RELEASE.TODO DocWiki article. (So you have the Variable table from the previous version of 
	///  this upgrade.  Now you apply the changes listed here, following the template this file.
    ///  
    ///  
	/// </summary>
    public static class UpgradeTo3Point7Point13
	{
		/// <summary>
		/// Applies the 3.7.13 schema changes to an archive already at 3.7.12. RawExportUpgrader
		/// calls it only once the archive's version matches 3.7.12.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			AddFieldsToVariable(zipFile);
		}

		/// <summary>
		/// Each new column is declared in Variable.csv.dt and then filled in Variable.csv, so the
		/// type file and the data file describe the same columns.
		/// </summary>
		private static void AddFieldsToVariable(ZipFile zipFile)
		{
			// Variable.csv.dt file
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "Help", "80", "varchar");
			// Each definition gives the column name, size and SQL type name. The sizes here are 80
			// and 256 for varchar and 1 for bit.
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "Hint", "80", "varchar");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "Instructions", "256", "varchar");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "InputMask ", "80", "varchar");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "PlaceholderText ", "80", "varchar");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "IncludeInMatrix ", "1", "bit");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "MatrixFormat ", "1", "bit");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "PageBreakBefore ", "1", "bit");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "PageBreakAfter ", "1", "bit");
			
			// Variable.csv file
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "Help", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "Hint", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "Instructions", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "InputMask ", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "PlaceholderText ", "");
			// IncludeInMatrix and MatrixFormat default to 1 on every existing row. The page break
			// flags below default to 0.
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "IncludeInMatrix ", "1");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "MatrixFormat ", "1");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "PageBreakBefore ", "0");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "PageBreakAfter ", "0");

		}
	}
}
