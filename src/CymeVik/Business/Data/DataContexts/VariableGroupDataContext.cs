/*
 * Exposes projects, variables, variable groups, pick list elements, missing values, and the
 * current, special and subject variable entities as LINQ to SQL tables. Mapping comes from
 * attributes on the entity classes through one static source shared by all instances. Each table
 * property fetches its table with GetTable when read. Connections come from
 * SqlConnectionFactory.Instance or from the caller.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Business.Projects;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.DataContexts
{
	[Serializable]
	public class VariableGroupDataContext : DataContext
	{
		/// <summary>
		/// Shared statically, so every instance of this context reuses one mapping source.
		/// </summary>
		static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

		#region Constructors

		[DebuggerNonUserCode]
		public VariableGroupDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource) { ; }

		/// <summary>
		/// Lets callers supply their own connection instead of the factory's.
		/// </summary>
		[DebuggerNonUserCode]
		public VariableGroupDataContext(SqlConnection connection) : base(connection, _sharedMappingSource) { ; }

		#endregion

		#region Table Objects

		public Table<Project> Project
		{
			get { return GetTable<Project>(); }
		}

		public Table<CurrentVariable> CurrentVariable
		{
			get { return GetTable<CurrentVariable>(); }
		}

		public Table<CurrentVariableGroup> CurrentVariableGroup
		{
			get { return GetTable<CurrentVariableGroup>(); }
		}

		public Table<CurrentVariablePickListElement> CurrentVariablePickListElement
		{
			get { return GetTable<CurrentVariablePickListElement>(); }
		}

		public Table<SpecialVariable> SpecialVariable
		{
			get { return GetTable<SpecialVariable>(); }
		}

		public Table<SubjectVariableInProject> SubjectVariableInProject
		{
			get { return GetTable<SubjectVariableInProject>(); }
		}

		public Table<Variable> Variable
		{
			get { return GetTable<Variable>(); }
		}

		public Table<VariableGroup> VariableGroup
		{
			get { return GetTable<VariableGroup>(); }
		}

		public Table<VariableMissingValue> VariableMissingValue
		{
			get { return GetTable<VariableMissingValue>(); }
		}

		public Table<VariablePickListElement> VariablePickListElement
		{
			get { return GetTable<VariablePickListElement>(); }
		}

		#endregion
	}
}
