/*
 * A LINQ to SQL data context for portal data: it exposes the portal tables as queryable Table<T>
 * properties and wraps three stored procedures that insert or update portal pages. Table and
 * column mapping comes from attributes on the entity types, and procedure mapping comes from the
 * Function and Parameter attributes on the wrapper methods here. Each wrapper sends its arguments
 * to ExecuteMethodCall in declaration order, then copies output values back into its ref
 * parameters by position. The connection comes either from the shared SqlConnectionFactory or from
 * the caller, and both constructors run OnCreated after base setup.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Data.DataContexts
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	using CymeVik.Data.Core;
	using CymeVik.Business.Portals;

	public partial class PortalDataContext : System.Data.Linq.DataContext
	{

		/// <summary>
		/// One AttributeMappingSource is shared by every instance, so the mapping model built from
		/// the attributes on the entity types and on this class's Function methods can be reused
		/// rather than rebuilt for each new context.
		/// </summary>
		private static readonly System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		#region Extensibility Method Definitions
		/// <summary>
		/// This is a partial method hook; if no other part of the class implements it, the compiler
		/// removes the declaration and both calls to it.
		/// </summary>
		partial void OnCreated();
		#endregion

		/// <summary>
		/// Uses the connection held by the SqlConnectionFactory singleton; the cast to
		/// IDbConnection binds the base constructor that takes a connection object rather than a
		/// connection string.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public PortalDataContext() : base((System.Data.IDbConnection)CymeVik.Data.Core.SqlConnectionFactory.Instance.Connection, mappingSource)
		{
			// Runs last, so an OnCreated implementation sees a fully initialised context with its
			// connection and mapping in place.
			OnCreated();
		}
		
		/// <summary>
		/// Lets the caller choose the SqlConnection, for example one opened elsewhere, while
		/// keeping the same shared mapping source.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public PortalDataContext(System.Data.SqlClient.SqlConnection connection) : base((System.Data.IDbConnection)connection, mappingSource)
		{
			OnCreated();
		}
		
		/// <summary>
		/// GetTable resolves the entity type through the attribute mapping; LINQ queries written
		/// against the returned table are translated to SQL and run only when enumerated.
		/// </summary>
		public System.Data.Linq.Table<DefaultPortal> DefaultPortal
		{
			get
			{
				return this.GetTable<DefaultPortal>();
			}
		}
		
        public global::System.Data.Linq.Table<global::CymeVik.Business.Portals.Portal> Portal
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.Portal>();
            }
        }
        
        public global::System.Data.Linq.Table<global::CymeVik.Business.Portals.PortalPage> PortalPage
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.PortalPage>();
            }
        }

        public global::System.Data.Linq.Table<global::CymeVik.Business.Portals.PortalPageReference> PortalPageReference
		{
			get
			{
				return this.GetTable<global::CymeVik.Business.Portals.PortalPageReference>();
			}
		}
		
		public global::System.Data.Linq.Table<global::CymeVik.Business.Portals.PortalPageBrokenReference> PortalPageBrokenReference
		{
			get
			{
				return this.GetTable<global::CymeVik.Business.Portals.PortalPageBrokenReference>();
			}
		}
		
		/// <summary>
		/// The Function attribute binds this method to dbo.PortalPageInsert, and each Parameter
		/// attribute supplies the SQL name and type; the three ref parameters are sent as
		/// input-output parameters, so callers get server-assigned values back in them.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.PortalPageInsert")]
		public int PortalPageInsert([global::System.Data.Linq.Mapping.ParameterAttribute(Name="PortalId", DbType="Int")] System.Nullable<int> portalId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentPortalPageId", DbType="Int")] System.Nullable<int> parentPortalPageId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="BrowserTypeId", DbType="Int")] System.Nullable<int> browserTypeId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageTypeId", DbType="Int")] System.Nullable<int> pageTypeId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AuthenticationId", DbType="Int")] System.Nullable<int> authenticationId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentEffectiveAuthenticationId", DbType="Int")] ref System.Nullable<int> parentEffectiveAuthenticationId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AllowUnverifiedUsers", DbType="Bit")] System.Nullable<bool> allowUnverifiedUsers, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasDataEntryForm", DbType="Bit")] System.Nullable<bool> hasDataEntryForm, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasEncounterVariableGroups", DbType="Bit")] System.Nullable<bool> hasEncounterVariableGroups, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasSubjectVariableGroups", DbType="Bit")] System.Nullable<bool> hasSubjectVariableGroups, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="IsParent", DbType="Bit")] System.Nullable<bool> isParent, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="VarChar(80)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Code", DbType="VarChar(80)")] string code, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Path", DbType="VarChar(250)")] string path, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Description", DbType="VarChar(500)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="VarChar(80)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Template", DbType="NVarChar(MAX)")] string template, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="RowVersion", DbType="Timestamp")] ref System.Data.Linq.Binary rowVersion, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PortalPageId", DbType="Int")] ref System.Nullable<int> portalPageId)
		{
			// GetCurrentMethod hands LINQ to SQL this method's own attributes, and the argument
			// list must follow the parameter order exactly, because the output values below are
			// read back by position.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), portalId, parentPortalPageId, browserTypeId, pageTypeId, authenticationId, parentEffectiveAuthenticationId, allowUnverifiedUsers, hasDataEntryForm, hasEncounterVariableGroups, hasSubjectVariableGroups, isParent, name, code, path, description, title, template, rowVersion, portalPageId);
			// Position 5 is parentEffectiveAuthenticationId: portalId is 0, parentPortalPageId 1,
			// browserTypeId 2, pageTypeId 3 and authenticationId 4.
			parentEffectiveAuthenticationId = ((System.Nullable<int>)(result.GetParameterValue(5)));
			// Counting on, the flags take positions 6 to 10 and the six strings take 11 to 16,
			// which puts rowVersion at 17 and portalPageId at 18, the last argument.
			rowVersion = ((System.Data.Linq.Binary)(result.GetParameterValue(17)));
			portalPageId = ((System.Nullable<int>)(result.GetParameterValue(18)));
			// The procedure's RETURN value is passed through unchanged; the new page id comes back
			// only through the portalPageId ref parameter.
			return ((int)(result.ReturnValue));
		}
		
		/// <summary>
		/// Maps to dbo.PortalPageUpdate and takes the same fields as the insert. The page id is an
		/// input here and comes first, so every later parameter moves one position to the right.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.PortalPageUpdate")]
		public int PortalPageUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="PortalPageId", DbType="Int")] System.Nullable<int> portalPageId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PortalId", DbType="Int")] System.Nullable<int> portalId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentPortalPageId", DbType="Int")] System.Nullable<int> parentPortalPageId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="BrowserTypeId", DbType="Int")] System.Nullable<int> browserTypeId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageTypeId", DbType="Int")] System.Nullable<int> pageTypeId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AuthenticationId", DbType="Int")] System.Nullable<int> authenticationId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ParentEffectiveAuthenticationId", DbType="Int")] ref System.Nullable<int> parentEffectiveAuthenticationId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AllowUnverifiedUsers", DbType="Bit")] System.Nullable<bool> allowUnverifiedUsers, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasDataEntryForm", DbType="Bit")] System.Nullable<bool> hasDataEntryForm, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasEncounterVariableGroups", DbType="Bit")] System.Nullable<bool> hasEncounterVariableGroups, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="HasSubjectVariableGroups", DbType="Bit")] System.Nullable<bool> hasSubjectVariableGroups, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="IsParent", DbType="Bit")] System.Nullable<bool> isParent, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Name", DbType="VarChar(80)")] string name, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Code", DbType="VarChar(80)")] string code, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Path", DbType="VarChar(250)")] string path, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Description", DbType="VarChar(500)")] string description, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Title", DbType="VarChar(80)")] string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Template", DbType="NVarChar(MAX)")] string template, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="RowVersion", DbType="Timestamp")] ref System.Data.Linq.Binary rowVersion)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), portalPageId, portalId, parentPortalPageId, browserTypeId, pageTypeId, authenticationId, parentEffectiveAuthenticationId, allowUnverifiedUsers, hasDataEntryForm, hasEncounterVariableGroups, hasSubjectVariableGroups, isParent, name, code, path, description, title, template, rowVersion);
			// Because portalPageId takes position 0, parentEffectiveAuthenticationId is read from
			// 6 here, not from 5 as in the insert.
			parentEffectiveAuthenticationId = ((System.Nullable<int>)(result.GetParameterValue(6)));
			// rowVersion is read from 18, which is its position as the last of nineteen arguments.
			// The Timestamp value goes in, and whatever value the procedure leaves in that
			// parameter comes back to the caller.
			rowVersion = ((System.Data.Linq.Binary)(result.GetParameterValue(18)));
			return ((int)(result.ReturnValue));
		}

		/// <summary>
		/// Maps to dbo.PortalPageConsolidationUpdate, which receives both the page's title and
		/// template and their consolidated counterparts, all keyed by portalPageId.
		/// </summary>
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.PortalPageConsolidationUpdate")]
		public int PortalPageConsolidationUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="PortalPageId", DbType="Int")] System.Nullable<int> portalPageId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Title", DbType = "VarChar(80)")]string title, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Template", DbType = "NVarChar(MAX)")]string template, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ConsolidatedTitle", DbType = "VarChar(80)")]string consolidatedTitle, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ConsolidatedTemplate", DbType = "NVarChar(MAX)")]string consolidatedTemplate, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="RowVersion", DbType="Timestamp")]ref System.Data.Linq.Binary rowVersion)
		{
			// Six arguments in declaration order; rowVersion is the only input-output parameter.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), portalPageId, title, template, consolidatedTitle, consolidatedTemplate, rowVersion);
			// rowVersion is the sixth argument, so its output is read from position 5.
			rowVersion = ((System.Data.Linq.Binary)(result.GetParameterValue(5)));
			return ((int)(result.ReturnValue));
		}
	}
}
#pragma warning restore 1591
