/*
 * Keywords for building or reading SQL Server connection strings. SqlClient matches connection
 * string keywords without regard to case, so the mixed casing here has no effect on lookups.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsSqlServerConnectionString
    {
        ////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string DATASOURCE = "data source";
        public const string INITIAL_CATALOG = "initial catalog";
        public const string INTEGRATED_SECURITY = "Integrated Security";
        public const string PACKET_SIZE = "Packet Size";
        public const string PASSWORD = "Password";
        public const string USER_ID = "User ID";
        ////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsSqlServerConnectionString()
        {
        }
    }
}
