using System.Data.SqlTypes;



using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;



namespace CymeVik.Business
{
	/// <summary>
	///		This is the business layer for system information.
	/// </summary>
	public sealed class SystemManager
	{
        /// <summary>
        /// Only static members are used, so no instances are created.
        /// </summary>
        private SystemManager()
        {
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="SystemManager"]/Method[@name="GetDatabaseVersion()"]/*' />
        public static string GetDatabaseVersion()
        {
            // The version string comes straight from the database without caching.
            return SystemDAO.GetDatabaseVersion(SqlConnectionFactory.Instance.Connection);
        }
	}
}
