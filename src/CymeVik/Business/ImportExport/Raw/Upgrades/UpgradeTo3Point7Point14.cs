using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class handles upgrading a raw export zip file from 3.7.13 to 3.7.14 programmatically.
	/// At this moment (3.7.14), our version number scheme is Major.Minor.Revision where either the
	/// minor or revision can be as high as 99 (ex: 3.10.10, 3.7.99, etc.)
	/// 
	/// Click on the commit number in GitHub (see commit history in GitHub) to see all of the changes
	/// made in each code base. These changes made in GitHub can be used to help figure out how to upgrade
	/// each version.  We are updating and upgrading this for 3.7.14 as follows:
	/// 
	///		1) Change ProjectUrl in Project Table to OnboardingUrlSegment
	///		
	///  The template for these files are taken from RawUpgradeTo3Point7Point13-localhost.zip in page 7 
	///  of the RELEASE.TODO DocWiki article. (So you have an older version of all of the files & you just need
	///  to change appropriate values.)  Now you apply the changes listed here, following the template this file.
    ///  
    ///  
	/// </summary>
    public static class UpgradeTo3Point7Point14
	{
		/// <summary>
		/// Renames one Project column, for archives at 3.7.13.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			AdjustProjectFields(zipFile);
		}
		
		private static void AdjustProjectFields(ZipFile zipFile)
		{
			// Both the Project.csv header and the Project.csv.dt definition are renamed, so the
			// data column and its type row keep matching names.
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Project.csv", "ProjectUrl", "OnboardingUrlSegment");
			// This replaces every occurrence of ProjectUrl in the type file, not only the
			// ColumnName cell.
			RawUpgradeUtils.ChangeAllInMemory(zipFile,"Project.csv.dt","ProjectUrl","OnboardingUrlSegment");
		}

	
	    
	}
}
