/*
 * Gives LINQ to SQL access to the security tables and to the database functions that look up
 * users, contacts and permissions. Both constructors pass one static AttributeMappingSource, so
 * every instance reads the same mapping built from the entity classes' attributes. The
 * constructors differ only in where the connection comes from, and every table and function call
 * of an instance then runs over that one connection. Scalar functions run at once through
 * ExecuteMethodCall, and their ReturnValue is cast to the method's return type. Table-valued
 * functions return an IQueryable from CreateMethodCallQuery, which sends no SQL until it is
 * enumerated and can be composed with further LINQ operators first.
 */
namespace CymeVik.Business.Data.DataContexts
{
    using CymeVik.Data.Core;
    using Business.Documents;
    using Business.Portals;
    using Business.Projects;
    using Business.Rewards;
    using Business.Security;
    using Business.Systems;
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

        /// <summary>
        /// Every table query and function call of this instance goes over the given connection. The
        /// mapping is the same shared source as with the parameterless constructor, so the only
        /// difference between the two is which database and connection are used.
        /// </summary>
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
                // Nothing is read here: the returned table is a query root, and SQL runs only when
                // a query built on it is enumerated or changes are submitted.
                return this.GetTable<global::CymeVik.Business.Documents.Document>();
            }
        }

        public global::System.Data.Linq.Table<Portal> Portal
        {
            get
            {
                // The Portal class is also mapped by PortalDataContext through its own static
                // mapping source, so both contexts take the table layout from the same class
                // attributes.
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

        /// <summary>
        /// Site is also exposed by PortalDataContext. A Site row is tracked only by the context
        /// that loaded it, so changes to it must be submitted through that same context.
        /// </summary>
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
                return this.GetTable<global::CymeVik.Business.Systems.CymeVikSystem>();
            }
        }

        /// <summary>
        /// User is also the element type of several table-valued functions below, so their results
        /// come back in the same class as rows read from this table.
        /// </summary>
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
        /// True when the subject may see the user's photo.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.CanSubjectGetUserPhoto", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Bit")]
        public bool CanSubjectGetUserPhoto([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "SubjectId", DbType = "Int")] int subjectId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // ReturnValue is unboxed straight to bool, so the database function has to return a
            // non-NULL bit; a NULL result would make the cast throw instead of reading as false.
            return ((bool)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), customerId, subjectId, userId).ReturnValue));
        }

        /// <summary>
        /// The stored password hash of the user.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserPassword", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "VarChar(80)")]
        public string GetUserPassword([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // A string cast lets a NULL result through as null, so callers have to handle a null
            // value as well as a string.
            return ((string)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId).ReturnValue));
        }

        /// <summary>
        /// The user's own session timeout; null uses the default.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserSessionTimeoutMinutes", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")]
        public int? GetUserSessionTimeoutMinutes([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // The nullable cast turns a NULL from the function into null, which the caller then
            // treats as "use the default". With a plain int cast, a NULL would throw.
            return ((int?)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId).ReturnValue));
        }

        /// <summary>
        /// The subject a subject user stands for; null for other users.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetSubjectIdFromUserId", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")]
        public int? GetSubjectIdFromUserId([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // As with the session timeout, the int? cast is what lets a NULL result reach the
            // caller for users who are not subject users.
            return ((int?)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId).ReturnValue));
        }

        /// <summary>
        /// The user of the subject, or its primary user when asked to fall back.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserIdFromSubjectId", IsComposable = true)]
        [return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType = "Int")]
        public int GetUserIdFromSubjectId([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "SubjectId", DbType = "Int")] int subjectId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FallbackToPrimary", DbType = "Bit")] bool fallbackToPrimary)
        {
            // The result is cast to a non-nullable int, so the function must always return a
            // value. If it returned NULL for a subject with no user, even when fallbackToPrimary
            // is true, the cast would throw.
            return ((int)(this.ExecuteMethodCall(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), subjectId, fallbackToPrimary).ReturnValue));
        }

        /// <summary>
        /// The user row with the id (none or one).
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUser", IsComposable = true)]
        public System.Linq.IQueryable<User> GetUser([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // CreateMethodCallQuery only builds the query. Adding FirstOrDefault or a Where clause
            // before enumerating sends one SELECT from dbo.GetUser with the extra filter in the
            // same SQL.
            return this.CreateMethodCallQuery<User>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId);
        }

        /// <summary>
        /// The user with the login name, or with the email address when email login is enabled.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserByUsername", IsComposable = true)]
        public System.Linq.IQueryable<User> GetUserByUsername([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "Username", DbType = "VarChar(105)")] string username, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IsEmailEnabled", DbType = "Bit")] bool isEmailEnabled, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IsCustomerUniqueInEmail", DbType = "Bit")] bool isCustomerUniqueInEmail)
        {
            // The values are matched to the reflected parameters by position, so this argument
            // list must follow the signature order: username, then isEmailEnabled, then
            // isCustomerUniqueInEmail. Swapping the two flags would compile but change which rows
            // match.
            return this.CreateMethodCallQuery<User>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), username, isEmailEnabled, isCustomerUniqueInEmail);
        }

        /// <summary>
        /// The users assigned to the project.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetProjectUsers", IsComposable = true)]
        public System.Linq.IQueryable<DisplayUser> GetProjectUsers([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] int projectId)
        {
            // The rows are materialized as DisplayUser rather than User, so the function's result
            // columns must match DisplayUser's mapping, not the User table.
            return this.CreateMethodCallQuery<DisplayUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), projectId);
        }

        /// <summary>
        /// The users with the email address.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUsersByEmailAddress", IsComposable = true)]
        public System.Linq.IQueryable<User> GetUsersByEmailAddress([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "EmailAddress", DbType = "VarChar(255)")] string emailAddress)
        {
            // Several users can share one address, so the caller gets a sequence that may hold
            // zero, one or many rows.
            return this.CreateMethodCallQuery<User>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), emailAddress);
        }

        /// <summary>
        /// The customer's subject users with the email address.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetSubjectUsersByEmailAddress", IsComposable = true)]
        public System.Linq.IQueryable<User> GetSubjectUsersByEmailAddress([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "EmailAddress", DbType = "VarChar(255)")] string emailAddress)
        {
            // The argument order is customerId, then emailAddress, the same as the signature,
            // because pairing is by position.
            return this.CreateMethodCallQuery<User>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), customerId, emailAddress);
        }

        /// <summary>
        /// The system administration users.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUsers", IsComposable = true)]
        public System.Linq.IQueryable<DisplayUser> GetUsers()
        {
            // No arguments follow the method, so the generated SQL calls dbo.GetUsers with an
            // empty argument list.
            return this.CreateMethodCallQuery<DisplayUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()));
        }

        /// <summary>
        /// The customer's users not assigned to the project.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUsersNotInProject", IsComposable = true)]
        public System.Linq.IQueryable<DisplayUser> GetUsersNotInProject([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] int projectId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId)
        {
            // Both ids are ints and follow the signature order, projectId before customerId.
            // Passing them the other way round would compile and return the wrong users.
            return this.CreateMethodCallQuery<DisplayUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), projectId, customerId);
        }

        /// <summary>
        /// Every user, in the flat shape of IntermediateUser.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetAllUsers", IsComposable = true)]
        public System.Linq.IQueryable<CymeVik.Business.Data.Dao.Security.IntermediateUser> GetAllUsers()
        {
            // IntermediateUser comes from the Dao namespace and is not one of this context's
            // tables, so these rows are shaped by the function's columns rather than by the User
            // table.
            return this.CreateMethodCallQuery<CymeVik.Business.Data.Dao.Security.IntermediateUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()));
        }

        /// <summary>
        /// The subject user with the id (none or one).
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetSubjectUser", IsComposable = true)]
        public System.Linq.IQueryable<CymeVik.Business.Data.Dao.Security.IntermediateUser> GetSubjectUser([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // Even though one user id is given, the result is still a query. The caller picks the
            // single row, for example with FirstOrDefault, which yields null when the function
            // returns nothing.
            return this.CreateMethodCallQuery<CymeVik.Business.Data.Dao.Security.IntermediateUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId);
        }

        /// <summary>
        /// The users of the customer.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUsersForCustomer", IsComposable = true)]
        public System.Linq.IQueryable<CymeVik.Business.Data.Dao.Security.IntermediateUser> GetUsersForCustomer([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId)
        {
            // Like the other IntermediateUser functions, this can be filtered or sorted further
            // before enumeration, and those operators run in SQL.
            return this.CreateMethodCallQuery<CymeVik.Business.Data.Dao.Security.IntermediateUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), customerId);
        }

        /// <summary>
        /// The users of the project.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUsersForProject", IsComposable = true)]
        public System.Linq.IQueryable<CymeVik.Business.Data.Dao.Security.IntermediateUser> GetUsersForProject([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] int projectId)
        {
            // Returns the same element type as GetUsersForCustomer, so callers can handle
            // project-scoped and customer-scoped lists with the same code.
            return this.CreateMethodCallQuery<CymeVik.Business.Data.Dao.Security.IntermediateUser>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), projectId);
        }

        /// <summary>
        /// The users a subject user may contact.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetSubjectContacts", IsComposable = true)]
        public System.Linq.IQueryable<Contact> GetSubjectContacts([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "SubjectId", DbType = "Int")] int subjectId)
        {
            // userId comes before subjectId here, the same order as the signature, because the
            // arguments are paired with the function's parameters by position.
            return this.CreateMethodCallQuery<Contact>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), userId, subjectId);
        }

        /// <summary>
        /// The users and subjects a user may contact.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserContacts", IsComposable = true)]
        public System.Linq.IQueryable<Contact> GetUserContacts([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "LoginUserId", DbType = "Int")] int loginUserId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] int userId)
        {
            // All three parameters are ints, so the compiler cannot catch a mix-up in argument
            // order. The order must stay loginUserId, customerId, userId.
            return this.CreateMethodCallQuery<Contact>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), loginUserId, customerId, userId);
        }

        /// <summary>
        /// The ids of the customer's users whose last login is before the cutoff.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.GetUserIdsByLastLoginDate", IsComposable = true)]
        public System.Linq.IQueryable<UserIdResult> GetUserIdsByLastLoginDate([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CustomerId", DbType = "Int")] int customerId, [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "CutoffValue", DbType = "DateTime")] System.DateTime cutoffValue)
        {
            // The cutoff is sent as a SQL DateTime, so the comparison with the last login runs in
            // the database. The result holds only ids, wrapped in UserIdResult, and callers look
            // up the full rows separately.
            return this.CreateMethodCallQuery<UserIdResult>(this, (MethodInfo)(MethodInfo.GetCurrentMethod()), customerId, cutoffValue);
        }

        /// <summary>
        /// One user id of a function result.
        /// </summary>
        public class UserIdResult
        {
            /// <summary>
            /// Each row returned by GetUserIdsByLastLoginDate becomes one UserIdResult with this
            /// property holding that row's id.
            /// </summary>
            public int UserId { get; set; }
        }

        /// <summary>
        /// Shared by all instances so the mapping metadata is built only once.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
    }
}
