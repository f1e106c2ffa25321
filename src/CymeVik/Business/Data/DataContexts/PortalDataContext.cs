/*
 * Gives LINQ to SQL access to portal data: six tables, the site table plus five portal-related
 * ones, through typed Table properties, and three stored procedures that insert or update portal
 * pages. Both constructors pass a SQL connection and one static attribute mapping source to the
 * base context. Entities and procedure wrappers are therefore mapped from the attributes on the
 * entity classes and on these methods. Each procedure wrapper passes its arguments by position to
 * ExecuteMethodCall, copies output parameters back into its ref arguments by zero-based index, and
 * returns the procedure's integer return value.
 */
namespace CymeVik.Business.Data.DataContexts
{
    using Business.Portals;
    using CymeVik.Data.Core;
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Both constructors pass their arguments straight to DataContextBase; this class adds only the
    /// table properties and the procedure wrappers.
    /// </summary>
    public class PortalDataContext : CymeVik.Business.Data.Core.DataContextBase
    {

        /// <summary>
        /// This parameterless form uses the connection exposed by SqlConnectionFactory.Instance,
        /// and DebuggerNonUserCode lets the debugger step over the constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PortalDataContext() :
            base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        /// <summary>
        /// Lets a caller supply its own connection; the shared static mapping source is used either
        /// way.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public PortalDataContext(System.Data.SqlClient.SqlConnection connection) :
            base(connection, _sharedMappingSource)
        {
        }

        /// <summary>
        /// GetTable returns this context's Table for the entity type, mapped from the attributes on
        /// Site. A query on it runs only when enumerated, and the rows it returns are tracked by
        /// this context for SubmitChanges.
        /// </summary>
        public global::System.Data.Linq.Table<global::CymeVik.Business.Security.Site> Site
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.Site>();
            }
        }

        /// <summary>
        /// The property type is written unqualified through the Business.Portals using, while the
        /// GetTable call names the type in full; both resolve to the same
        /// CymeVik.Business.Portals.DefaultPortal.
        /// </summary>
        public global::System.Data.Linq.Table<DefaultPortal> DefaultPortal
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.DefaultPortal>();
            }
        }

        /// <summary>
        /// Same pattern as the other table properties, so each access returns the context's table
        /// for Portal, not a new query result.
        /// </summary>
        public global::System.Data.Linq.Table<Portal> Portal
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.Portal>();
            }
        }

        public global::System.Data.Linq.Table<PortalPage> PortalPage
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.PortalPage>();
            }
        }

        /// <summary>
        /// Table for PortalPageReference entities, queried lazily like the others.
        /// </summary>
        public global::System.Data.Linq.Table<PortalPageReference> PortalPageReference
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.PortalPageReference>();
            }
        }

        /// <summary>
        /// Table for PortalPageBrokenReference entities, queried lazily like the others.
        /// </summary>
        public global::System.Data.Linq.Table<PortalPageBrokenReference> PortalPageBrokenReference
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.PortalPageBrokenReference>();
            }
        }

        /// <summary>
        /// Maps to dbo.PortalPageInsert. The ParameterAttribute names and DbTypes, not the C#
        /// parameter names, define the SQL parameters. The two ref parameters become input-output
        /// parameters, and their values are read back after the call.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.PortalPageInsert")]
        public int PortalPageInsert([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PortalId", DbType = "Int")] System.Nullable<int> portalId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ParentPortalPageId", DbType = "Int")] System.Nullable<int> parentPortalPageId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PageTypeId", DbType = "Int")] System.Nullable<int> pageTypeId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IsParent", DbType = "Bit")] System.Nullable<bool> isParent,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Name", DbType = "VarChar(80)")] string name,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Code", DbType = "VarChar(80)")] string code,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Path", DbType = "VarChar(250)")] string path,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Description", DbType = "VarChar(500)")] string description,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Title", DbType = "VarChar(80)")] string title,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Template", DbType = "NVarChar(MAX)")] string template,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "RowVersion", DbType = "Timestamp")] ref System.Data.Linq.Binary rowVersion,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PortalPageId", DbType = "Int")] ref System.Nullable<int> portalPageId)
        {
            // GetCurrentMethod gives ExecuteMethodCall this method's metadata so it can read the
            // attributes above. The arguments must keep the declared parameter order, because
            // values are matched to parameters by position.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  portalId, parentPortalPageId, pageTypeId, 
                                                                  isParent, name, code, path, description, title, 
                                                                  template, rowVersion, portalPageId);
            // Index 10 is the zero-based position of rowVersion among the twelve parameters
            // (portalId is 0, template is 9), so adding or reordering a parameter shifts it. The
            // value the procedure leaves in that parameter replaces the caller's rowVersion.
            rowVersion = (System.Data.Linq.Binary)(executeResult.GetParameterValue(10));
            // Index 11 is the last parameter, portalPageId. After the call, the caller's variable
            // holds whatever the procedure put in that output parameter, which may be null because
            // the type is nullable.
            portalPageId = ((System.Nullable<int>)(executeResult.GetParameterValue(11)));
            // Returns the procedure's RETURN value, not a row count; the procedure decides what it
            // means.
            return ((int)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Takes the same fields as PortalPageInsert, but portalPageId comes first as a plain input
        /// that names the page, and rowVersion is the only ref parameter.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.PortalPageUpdate")]
        public int PortalPageUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PortalPageId", DbType = "Int")] System.Nullable<int> portalPageId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PortalId", DbType = "Int")] System.Nullable<int> portalId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ParentPortalPageId", DbType = "Int")] System.Nullable<int> parentPortalPageId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PageTypeId", DbType = "Int")] System.Nullable<int> pageTypeId,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IsParent", DbType = "Bit")] System.Nullable<bool> isParent,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Name", DbType = "VarChar(80)")] string name,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Code", DbType = "VarChar(80)")] string code,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Path", DbType = "VarChar(250)")] string path,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Description", DbType = "VarChar(500)")] string description,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Title", DbType = "VarChar(80)")] string title,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Template", DbType = "NVarChar(MAX)")] string template,
                                    [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "RowVersion", DbType = "Timestamp")] ref System.Data.Linq.Binary rowVersion)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  portalPageId, portalId, parentPortalPageId, 
                                                                  pageTypeId, isParent, name, code, path, description, 
                                                                  title, template, rowVersion);
            // rowVersion is the twelfth parameter, so its zero-based index is 11 here, one higher
            // than in the insert because portalPageId moved to the front.
            rowVersion = (System.Data.Linq.Binary)(executeResult.GetParameterValue(11));
            return ((int)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Sends a title and template for one page plus their consolidated counterparts, with
        /// rowVersion again as the only ref parameter.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.PortalPageConsolidationUpdate")]
        public int PortalPageConsolidationUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "PortalPageId", DbType = "Int")] System.Nullable<int> portalPageId,
                                                 [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Title", DbType = "VarChar(80)")] string title,
                                                 [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Template", DbType = "NVarChar(MAX)")] string template,
                                                 [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ConsolidatedTitle", DbType = "VarChar(80)")] string consolidatedTitle,
                                                 [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ConsolidatedTemplate", DbType = "NVarChar(MAX)")] string consolidatedTemplate,
                                                 [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "RowVersion", DbType = "Timestamp")] ref System.Data.Linq.Binary rowVersion)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  portalPageId, 
                                                                  title, template, 
                                                                  consolidatedTitle, 
                                                                  consolidatedTemplate, 
                                                                  rowVersion);
            // There are six parameters with rowVersion last, so its index is 5.
            rowVersion = (System.Data.Linq.Binary)(executeResult.GetParameterValue(5));
            return ((int)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Static, so the mapping metadata built from the attributes is created once and shared by
        /// every PortalDataContext instance instead of being rebuilt for each context.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
    }
}
