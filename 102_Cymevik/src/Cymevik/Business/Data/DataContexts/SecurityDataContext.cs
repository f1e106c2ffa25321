namespace CymeVik.Business.Data.DataContexts
{
    using CymeVik.Data.Core;
    using Business.Documents;
    using Business.Portals;
    using Business.Projects;
    using Business.Rewards;
    using Business.Security;
    using Business.Subjects;
    using Business.Workspaces;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// LINQ to SQL context over the security tables together with the project, subject, portal,
    /// document and workspace tables they link to.
    /// </summary>
    public class SecurityDataContext : global::System.Data.Linq.DataContext
    {

        /// <summary>
        /// Uses the shared factory connection, the same pattern as the other data contexts.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public SecurityDataContext() :
            base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public SecurityDataContext(System.Data.SqlClient.SqlConnection connection) :
            base(connection, _sharedMappingSource)
        {
        }

        /// <summary>
        /// Each table property returns the table from GetTable, which the context reuses, so LINQ
        /// queries against it become SQL.
        /// </summary>
        public global::System.Data.Linq.Table<Document> Document
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Documents.Document>();
            }
        }

        public global::System.Data.Linq.Table<Portal> Portal
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Portals.Portal>();
            }
        }

        public global::System.Data.Linq.Table<Project> Project
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Projects.Project>();
            }
        }

        public global::System.Data.Linq.Table<ProjectSite> ProjectSite
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Projects.ProjectSite>();
            }
        }

        public global::System.Data.Linq.Table<TangoConfiguration> TangoConfiguration
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Rewards.TangoConfiguration>();
            }
        }

        public global::System.Data.Linq.Table<Customer> Customer
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.Customer>();
            }
        }

        public global::System.Data.Linq.Table<LoginLog> LoginLog
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.LoginLog>();
            }
        }

        public global::System.Data.Linq.Table<PendingAuthenticationCode> PendingAuthenticationCode
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.PendingAuthenticationCode>();
            }
        }

        public global::System.Data.Linq.Table<Site> Site
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.Site>();
            }
        }

        public global::System.Data.Linq.Table<CymeVikSystem> CymeVikSystem
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.CymeVikSystem>();
            }
        }

        public global::System.Data.Linq.Table<User> User
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.User>();
            }
        }

        public global::System.Data.Linq.Table<UserProject> UserProject
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserProject>();
            }
        }

        public global::System.Data.Linq.Table<UserDevice> UserDevice
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserDevice>();
            }
        }

        public global::System.Data.Linq.Table<UserRole> UserRole
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserRole>();
            }
        }

        public global::System.Data.Linq.Table<UserCustomerRole> UserCustomerRole
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserCustomerRole>();
            }
        }

        public global::System.Data.Linq.Table<UserProjectRole> UserProjectRole
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserProjectRole>();
            }
        }

        public global::System.Data.Linq.Table<UserProjectSiteRole> UserProjectSiteRole
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Security.UserProjectSiteRole>();
            }
        }

        public global::System.Data.Linq.Table<ProjectSubject> ProjectSubject
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Subjects.ProjectSubject>();
            }
        }

        public global::System.Data.Linq.Table<Subject> Subject
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Subjects.Subject>();
            }
        }

        public global::System.Data.Linq.Table<Workspace> Workspace
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Workspaces.Workspace>();
            }
        }

        public global::System.Data.Linq.Table<WorkspaceUser> WorkspaceUser
        {
            get
            {
                return this.GetTable<global::CymeVik.Business.Workspaces.WorkspaceUser>();
            }
        }

        /// <summary>
        /// Because IsComposable is set, this maps a SQL scalar function rather than a stored
        /// procedure. It can therefore be used inside LINQ queries and runs as part of the
        /// generated SQL.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.CanContactUser", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")]
        public int CanContactUser([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CallerUserId", DbType = "Int")] int callerUserId, 
                                  [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "RecipientUserId", DbType = "Int")] int recipientUserId,
                                  [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "SubjectMessagingRoleId", DbType = "Int")] int subjectMessagingRoleId)
        {
            // The parameters are non-nullable ints, so a caller cannot pass NULL for any of them.
            // The meaning of the returned int is defined by the database function.
            return ((int)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), callerUserId, recipientUserId, subjectMessagingRoleId).ReturnValue));
        }

        /// <summary>
        /// Shared by all instances so the mapping metadata is built only once.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
    }
}
