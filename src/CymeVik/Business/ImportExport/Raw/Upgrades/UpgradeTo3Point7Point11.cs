/*
 * Upgrades the archive from schema 3.7.10 to 3.7.11. It adds three empty user-name columns to
 * Subject. It then fills them row by row from the subject's own name columns, but only for
 * subjects that have a Username.
 */
using CymeVik.Common.Core.Csv;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.10 to schema 3.7.11.
    /// </summary>
    public static class UpgradeTo3Point7Point11
    {
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            // The columns have to exist before SetUsersFirstAndLastName runs, because Change
            // writes to them by name.
            AddFieldsToSubject(zipFile);
			SetUsersFirstAndLastName(zipFile);
        }

        private static void AddFieldsToSubject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserFirstName", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserFirstName", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserMiddleInitial", "1", "char");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserMiddleInitial", "");
            
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserLastName", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserLastName", "");
        }

        private static void SetUsersFirstAndLastName(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
	        // Change is called with a reader positioned on each row of Subject.csv, and values it
	        // assigns through the reader replace that row's cells.
	        RawUpgradeUtils.ChangeRowOfData(zipFile, "Subject.csv", Change);
        }

        /// <summary>
        /// This is public so it can be passed as the row callback. For example, with Username "u1"
        /// and FirstName "X", UserFirstName becomes "X". A row with an empty Username is left
        /// entirely unchanged.
        /// </summary>
        public static void Change(CsvReader reader)
        {
	        if(string.IsNullOrEmpty(reader["Username"]))
	        {
				// This subject has no user account, so there is no name to copy.
		        return;
	        }

			MakeChange(reader, "FirstName", "UserFirstName");
			MakeChange(reader, "MiddleInitial", "UserMiddleInitial");
			MakeChange(reader, "LastName", "UserLastName");
        }

        /// <summary>
        /// A non-empty source overwrites the target. An empty source leaves the target as it is,
        /// which is the empty default that AddFieldsToSubject wrote.
        /// </summary>
        private static void MakeChange(CsvReader reader, string fromColumn, string toColumn)
        {
	        var value = reader[fromColumn];
	        if (!string.IsNullOrEmpty(value))
	        {
				// Only copy the value if there is one, so that existing values are not overwritten with blanks.
		        reader[toColumn] = value;
	        }
        }
    }
}
