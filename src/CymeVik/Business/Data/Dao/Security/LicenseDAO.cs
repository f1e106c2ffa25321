/*
 * Asks the database, through the dbo.LicenseKeyExistsSelect command, whether a license key is
 * already recorded; a scalar result of exactly 1 means in use, and any other integer means not.
 */
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public static class LicenseDAO
    {
        public static bool IsInUse(string licenseKey)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.LicenseKeyExistsSelect");
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LicenseKey", 256, licenseKey));
            using (var context = new SqlContext())
            {
                context.InitializeCommand(command);
                var isInUse = (int)command.ExecuteScalar();
                return isInUse == 1;
            }
        }
    }
}
