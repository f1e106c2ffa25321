using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class handles upgrading a raw export zip file from 3.7.15 to 3.7.16 programmatically.
	/// At this moment (3.7.16), our version number scheme is Major.Minor.Revision where either the
	/// minor or revision can be as high as 99 (ex: 3.10.10, 3.7.99, etc.)
	/// 
	/// Click on the commit number in GitHub (see commit history in GitHub) to see all of the changes
	/// made in each code base. These changes made in GitHub can be used to help figure out how to upgrade
	/// each version.  We are updating and upgrading this for 3.7.16 as follows:
	/// 
	///		1) Add "Multiline" to Variable table
	///		
	///  The template for these files are taken from RawUpgradeTo3Point7Point 16.zip in page 7 
	///  of the RELEASE.TODO DocWiki article. (So you have an older version of all of the files & you just need
	///  to change appropriate values.)  Now you apply the changes listed here, following the template this file.
    ///  
    ///  
	/// </summary>
    public static class UpgradeTo3Point7Point16
	{
		/// <summary>
		/// Adds the Multiline flag to Variable, for archives at 3.7.15.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			AddFieldsToVariable(zipFile);
		}

		private static void AddFieldsToVariable(ZipFile zipFile)
		{
			
			// Variable.csv.dt file
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Variable.csv.dt", "Multiline", "1", "bit");
			
		
			// Variable.csv file
			RawUpgradeUtils.AddColumnOfData(zipFile, "Variable.csv", "Multiline", "0");
		}
		
		
	}
}
