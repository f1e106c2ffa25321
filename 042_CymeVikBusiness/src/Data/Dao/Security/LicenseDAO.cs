/*
 * Checks whether a license key is already recorded by running the dbo.LicenseKeyExistsSelect
 * stored procedure on a fresh SqlContext and reading its single scalar result.
 */
using System.Data.SqlClient;
using System.Web.Management;
using CymeVik.Business.Application;
using CymeVik.Business.Application.Licensing;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public static class LicenseDAO
    {
        #region Select
        
        public static bool IsInUse(string licenseKey)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.LicenseKeyExistsSelect");
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LicenseKey", 256, licenseKey, false));
            using (var context = new SqlContext(false))
            {
                context.IntializeCommand(command);
                int count = (int)command.ExecuteScalar();

                // Only an exact count of one means in use; zero or any other count returns false.
                return count == 1;
            }
        }

        #endregion
    }
}
