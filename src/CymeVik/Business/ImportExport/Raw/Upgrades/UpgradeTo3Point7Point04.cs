using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class handles upgrading a raw export zip file from 3.7.3 to 3.7.4 programmatically.
	/// At this moment (3.7.04), our version number scheme is Major.Minor.Revision where either the
	/// minor or revision can be as high as 99 (ex: 3.10.10, 3.7.99, etc.)
	/// 
	/// Click on the commit number in GitHub (see commit history in GitHub) to see all of the changes
	/// made in each code base. These changes made in GitHub can be used to help figure out how to upgrade
	/// each version:
	/// 
	///		1) Add RewardPoints to the IntervalVariableGroup Table
	///  	2) Add RewardReceived to the EncounterVariableGroup Table
	/// 	3) Add RewardPoints to the Encounter Table
	/// 	4) Create new RewardTransaction Table
	///  
	///  
	/// </summary>
    public static class UpgradeTo3Point7Point04
	{
		/// <summary>
		/// Runs the four reward changes in sequence on an archive at version 3.7.3. Each change
		/// touches a different file, so the order does not matter.
		/// </summary>
		public static void Upgrade(ZipFile zipFile)
		{
			AddRewardPointsToIntervalTable(zipFile);
			AddRewardReceivedToTableEncounterVariableGroup(zipFile);
			AddRewardPointsToEncounterTable(zipFile);
			AddTableRewardTransaction(zipFile);
		}

		/// <summary>
		/// Adds the RewardPoints column to the IntervalVariableGroup table
		/// </summary>
		/// <param name="zipFile"></param>
		private static void AddRewardPointsToIntervalTable(ZipFile zipFile)
		{
			// RewardPoints is a 4-byte int column, and existing interval groups start at 0 points.
			RawUpgradeUtils.AddColumnDefinition(zipFile, "IntervalVariableGroup.csv.dt", "RewardPoints", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "IntervalVariableGroup.csv", "RewardPoints", "0");
		}

		/// <summary>
		/// Adds the RewardReceived column to the EncounterVariableGroup table
		/// </summary>
		/// <param name="zipFile"></param>
		private static void AddRewardReceivedToTableEncounterVariableGroup(ZipFile zipFile)
		{
			// Existing encounter groups are marked as not having received a reward.
			RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableGroup.csv.dt", "RewardReceived", "1", "bit");
			RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableGroup.csv", "RewardReceived", "0");
		}

		/// <summary>
		/// Adds the RewardPoints column to the Encounter table
		/// </summary>
		/// <param name="zipFile"></param>
		private static void AddRewardPointsToEncounterTable(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "RewardPoints", "4", "int");
			RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "RewardPoints", "0");
		}
		
		/// <summary>
		/// Creates Table RewardTransaction table in new raw export with columns and data
		/// </summary>
		/// <param name="zipFile"></param>
		private static void AddTableRewardTransaction(ZipFile zipFile)
		{
			// The new table is created with only a header row, so it holds no transactions.
			RawUpgradeUtils.AddFile(zipFile, "RewardTransaction.csv", "EncounterGlobalId,SubjectGlobalId,VariableGroupGlobalId,RewardPoints,TypeId,Description,ActionDate");
			// The type file lists one line per column, in the same order as the data header.
			// Description uses size 2147483647, the same value used for the other unbounded
			// columns in these files.
			RawUpgradeUtils.AddFile(zipFile, "RewardTransaction.csv.dt", "ColumnName,ColumnSize,DataTypeName\nEncounterGlobalId,16,uniqueidentifier\nSubjectGlobalId,16,uniqueidentifier\nVariableGroupGlobalId,16,uniqueidentifier\nRewardPoints,4,int\nTypeId,4,int\nDescription,2147483647,varchar\nActionDate,8,datetime");
		}
	}
}
