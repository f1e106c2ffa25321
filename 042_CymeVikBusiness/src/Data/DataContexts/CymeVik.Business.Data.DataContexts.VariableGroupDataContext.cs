/*
 * Provides a LINQ to SQL context over six tables, exposing each mapped entity type as a queryable
 * table property. Both constructors pass the same attribute-based mapping source, so the mapping
 * model read from the entity attributes is built once and reused by every instance.
 */
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Projects;
using CymeVik.Data.Core;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
namespace CymeVik.Business.Data.DataContexts
{
	public class VariableGroupDataContext : System.Data.Linq.DataContext
	{
		private static readonly System.Data.Linq.Mapping.MappingSource _sharedMappingSource = new AttributeMappingSource();

		/// <summary>
		/// Opens on the connection handed out by SqlConnectionFactory.Instance; the other
		/// constructor lets a caller supply its own SqlConnection instead.
		/// </summary>
		[DebuggerNonUserCode()]
		public VariableGroupDataContext() : 
				base(CymeVik.Data.Core.SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}

		[DebuggerNonUserCode()]
		public VariableGroupDataContext(System.Data.SqlClient.SqlConnection connection) : 
				base(connection, _sharedMappingSource)
		{
		}
		
		public System.Data.Linq.Table<Project> Project
		{
			get
			{
				return this.GetTable<Project>();
			}
		}
		
		public System.Data.Linq.Table<CurrentVariable> CurrentVariable
		{
			get
			{
				return this.GetTable<CurrentVariable>();
			}
		}
		
		public System.Data.Linq.Table<CurrentVariableGroup> CurrentVariableGroup
		{
			get
			{
				return this.GetTable<CurrentVariableGroup>();
			}
		}
		
		public System.Data.Linq.Table<SubjectVariableInProject> SubjectVariableInProject
		{
			get
			{
				return this.GetTable<SubjectVariableInProject>();
			}
		}
		
		public System.Data.Linq.Table<Variable> Variable
		{
			get
			{
				return this.GetTable<Variable>();
			}
		}
		
		public System.Data.Linq.Table<VariableGroup> VariableGroup
		{
			get
			{
				return this.GetTable<VariableGroup>();
			}
		}
	}
}
