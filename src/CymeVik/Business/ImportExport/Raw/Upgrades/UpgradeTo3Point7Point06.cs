using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class handles upgrading a raw export zip file from 3.7.5 to 3.7.6 programmatically.
	/// At this moment (3.7.06), our version number scheme is Major.Minor.Revision where either the
	/// minor or revision can be as high as 99 (ex: 3.10.10, 3.7.99, etc.)
	/// 
	/// Click on the commit number in GitHub (see commit history in GitHub) to see all of the changes
	/// made in each code base. These changes made in GitHub can be used to help figure out how to upgrade
	/// each version.  We are updating and upgrading this for 3.7.06 as follows:
	/// 
	///		1) add to DataViewItem Table
	///	
	///  The template for these files are taken from RawUpgradeTo3Point7Point6.zip in page 7 
	///  of the RELEASE.TODO DocWiki article. (So you have the Variable table from the previous version of 
	///  this upgrade.  Now you apply the changes listed here, following the template this file.
    ///  
    ///  
	/// </summary>
    public static class UpgradeTo3Point7Point06
	{
		/// <summary>
		/// Adds four columns to DataViewItemDefinition, for archives at 3.7.5.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			AddFieldsToDataViewItem(zipFile);
		}

		private static void AddFieldsToDataViewItem(ZipFile zipFile)
		{
			// DataViewItemDefinition.csv.dt file
			RawUpgradeUtils.AddColumnDefinition(zipFile, "DataViewItemDefinition.csv.dt", "RecodedVariableValueGlobalId", "16", "uniqueidentifier");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "DataViewItemDefinition.csv.dt", "CurrentVariablePickListElementGlobalId", "16", "uniqueidentifier");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "DataViewItemDefinition.csv.dt", "Header", "80", "varchar");
			RawUpgradeUtils.AddColumnDefinition(zipFile, "DataViewItemDefinition.csv.dt", "Template", "80", "varchar");

			// DataViewItemDefinition.csv file
			RawUpgradeUtils.AddColumnOfData(zipFile, "DataViewItemDefinition.csv", "RecodedVariableValueGlobalId", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "DataViewItemDefinition.csv", "CurrentVariablePickListElementGlobalId", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "DataViewItemDefinition.csv", "Header", "");
			RawUpgradeUtils.AddColumnOfData(zipFile, "DataViewItemDefinition.csv", "Template", "");

		}
	}
}
