/*
 * Exposes three subject report template tables through a LINQ to SQL context. Every instance
 * shares one attribute-based mapping, so table metadata is read from the entity attributes once
 * rather than per instance.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq.Expressions;
using CymeVik.Business.SubjectReports;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	public class SubjectReportDataContext : DataContext
	{
        /// <summary>
        /// Opens on the connection held by the shared SqlConnectionFactory instance; the other
        /// constructor uses a connection supplied by the caller instead.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public SubjectReportDataContext() : 
                base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public SubjectReportDataContext(SqlConnection connection) : 
                base(connection, _sharedMappingSource)
        {
        }
        #region Member Variables
        /// <summary>
        /// This is static, so it is initialized before either constructor passes it to the base
        /// class, even though it is declared below them.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();
        #endregion
        #region Tables
        public Table<SubjectReportTemplate> SubjectReportTemplate
        {
            get { return GetTable<SubjectReportTemplate>(); }
        }

        public Table<SubjectReportTemplateAlias> SubjectReportTemplateAlias
        {
            get { return GetTable<SubjectReportTemplateAlias>(); }
        }

        public Table<SubjectReportTemplateIntervalVariableGroup> SubjectReportTemplateIntervalVariableGroup
        {
            get { return GetTable<SubjectReportTemplateIntervalVariableGroup>(); }
        }
        #endregion
    }
}
