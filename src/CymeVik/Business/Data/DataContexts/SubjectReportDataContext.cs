/*
 * Exposes subject report templates, their aliases and their interval variable groups as LINQ to
 * SQL tables. The attribute-based mapping is shared by every instance, and the connection comes
 * from SqlConnectionFactory.Instance or is passed in.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.SubjectReports;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	[Serializable]
	public class SubjectReportDataContext : DataContext
	{
		/// <summary>
		/// One mapping source for all instances, so the attribute mapping is built once rather than
		/// for each context.
		/// </summary>
		static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		#region Constructors
		
		[DebuggerNonUserCode]
		public SubjectReportDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) { ; }

		[DebuggerNonUserCode]
		public SubjectReportDataContext(SqlConnection connection) : base(connection, _sharedMappingSource) { ; }

		#endregion

		#region Table Objects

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
