/*
 * Reads login and access data for users from stored procedures: whether two users share a project,
 * the database time, a user's login record, the subjects an admin user can log in to, the
 * customers with workspaces for a user, and a user's roles on one project. Most methods wrap the
 * caller's SqlContext in a new SqlContext, initialize the command on that wrapper and dispose it
 * in a finally block. GetCustomersWithWorkspaces instead uses the caller's context directly.
 * SelectProjectRoles works on a raw connection through a data adapter.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Subjects;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao {
    public static class SecurityDAO {

        /// <summary>
        /// Returns true only when the procedure's scalar equals 1, so 0 or any other number gives
        /// false. The scalar is unboxed straight to int, so the procedure must return an int value.
        /// </summary>
        public static bool DoUsersHaveCommonProject(int userId1, int userId2, SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersHaveCommonProjectSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId1", userId1));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId2", userId2));

            // The caller's context is wrapped rather than used directly. The finally block
            // disposes only this wrapper, and it does so whether the query succeeds or throws.
            SqlContext newContext = new SqlContext(context, false);
            try {
                newContext.InitializeCommand(command);
                return ((int)command.ExecuteScalar() == 1);
            } finally {
                newContext.Dispose();
            }
        }


        /// <summary>
        /// Returns the scalar from dbo.GetDatabaseDateTime unboxed to DateTime, so the value comes
        /// from the database rather than the local clock. A result of any other type throws
        /// InvalidCastException.
        /// </summary>
        public static DateTime GetDatabaseTime(SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.GetDatabaseDateTime");
            SqlContext newContext = new SqlContext(context, false);
            try {
                newContext.InitializeCommand(command);
                return (DateTime)command.ExecuteScalar();
            } finally {
                newContext.Dispose();
            }
        }


        /// <summary>
        /// Looks a user up by id, by username or by both, since userId may be null; the procedure
        /// decides how the two filters combine. Only the first row is mapped and any further rows
        /// are ignored; no row at all returns null.
        /// </summary>
        public static UserLogin GetUserLoginData(int? userId, string username, bool activeUsersOnly, bool includeTrackingAccounts, SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserLoginInformationSelect");
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, username));
            command.Parameters.Add(SqlUtil.CreateBitParam("ActiveUsersOnly", activeUsersOnly));
            // The includeTrackingAccounts argument is bound to the IncludeInternalAccounts
            // parameter.
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeInternalAccounts", includeTrackingAccounts));

            SqlContext newContext = new SqlContext(context, false);
            try {
                newContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader()) {
                    if (reader.Read()) {
                        // The Password column fills HashedPassword. UserTypeId is cast to UserType
                        // without a range check, so an id with no named member still becomes a
                        // UserType value.
                        UserLogin user = new UserLogin {
                            PrimaryCustomerId = SqlUtil.ReadIntValue(reader, "PrimaryCustomerId"),
                            UserId = SqlUtil.ReadIntValue(reader, "UserId"),
                            Username = SqlUtil.ReadStringValue(reader, "Username", true),
                            EmailAddress = SqlUtil.ReadStringValue(reader, "EmailAddress", true),
                            IpInclusionFilter = SqlUtil.ReadStringValue(reader, "IpInclusionFilter", true),
                            IpExclusionFilter = SqlUtil.ReadStringValue(reader, "IpExclusionFilter", true),
                            HashedPassword = SqlUtil.ReadStringValue(reader, "Password", true),
                            LastPasswordChangeDate = SqlUtil.ReadDateTimeValue(reader, "LastPasswordChangeDate"),
                            LastLoginDate = SqlUtil.ReadNullableDateTimeValue(reader, "LastLoginDate"),
                            FailedLoginAttempts = SqlUtil.ReadIntValue(reader, "FailedLoginAttempts"),
                            IsServiceAccount = SqlUtil.ReadBit(reader, "IsServiceAccount"),
                            IsVerified = SqlUtil.ReadBit(reader, "IsVerified"),
                            MultiFactorAuthentication = SqlUtil.ReadBit(reader, "MultiFactorAuthentication"),
                            SubjectId = SqlUtil.ReadNullableIntValue(reader, "SubjectId"),
                            UserType = (UserType)SqlUtil.ReadIntValue(reader, "UserTypeId"),
                            AbVersion = SqlUtil.ReadStringValue(reader, "AbVersion", true),
                            SelectedCustomerId = SqlUtil.ReadNullableIntValue(reader, "SelectedCustomerId"),
                        };
                        return user;
                    }
                    return null;
                }
            } finally {
                newContext.Dispose();
            }
        }


        /// <summary>
        /// Returns one SubjectSearchResult per row, in the order the procedure returns them, or an
        /// empty list when nothing matches.
        /// </summary>
        public static IList<SubjectSearchResult> GetSubjectsAdminUserCanLogin(int userId, string referenceId, SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectsAdminUserCanLoginSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            // The role id is taken from UserRole.SubjectAdministration rather than passed in, so
            // every call checks the same role.
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectAdminRoleId", UserRole.SubjectAdministration.RoleId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, referenceId));

            List<SubjectSearchResult> resultsList = new List<SubjectSearchResult>();

            SqlContext newContext = new SqlContext(context, false);
            try {
                newContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        int customerId = SqlUtil.ReadIntValue(reader, "CustomerId");
                        int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                        string firstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
                        string lastName = SqlUtil.ReadStringValue(reader, "LastName", false);
                        bool hasPhoto = SqlUtil.ReadBit(reader, "HasPhoto");
                        int? projectId = SqlUtil.ReadNullableIntValue(reader, "ProjectId");
                        string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", false);
                        int? siteId = SqlUtil.ReadNullableIntValue(reader, "SiteId");
                        string siteName = SqlUtil.ReadStringValue(reader, "SiteName", false);
                        DateTime? enrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
                        DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
                        DataCompletionStatus dataCompletionStatusId = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");

                        // The referenceId argument, not a column read from the row, is stored in
                        // each result, so every result carries the reference id that was searched
                        // for.
                        SubjectSearchResult details = new SubjectSearchResult(customerId, subjectId, referenceId, firstName, lastName, hasPhoto, projectId, projectSpecificId, siteId, siteName, enrollmentDate, screeningDate, dataCompletionStatusId);
                        resultsList.Add(details);
                    }
                    return resultsList;
                }
            } finally {
                newContext.Dispose();
            }
        }


        /// <summary>
        /// Unlike the methods above, the caller's context is used as is and is neither wrapped nor
        /// disposed here, so the caller keeps ownership of it. The HashSet collapses repeated
        /// CustomerId values, so a customer returned on three rows appears once.
        /// </summary>
        public static HashSet<int> GetCustomersWithWorkspaces(int userId, SqlContext sqlContext) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserWorkspaceCustomersSelect");
            sqlContext.InitializeCommand(command);
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

            HashSet<int> customerIdSet = new HashSet<int>();
            using (SqlDataReader reader = command.ExecuteReader()) {
                while (reader.Read()) {
                    customerIdSet.Add(SqlUtil.ReadIntValue(reader, "CustomerId"));
                }
            }
            return customerIdSet;
        }


        /// <summary>
        /// Adds rows to the UserRoleProjectSite table of the caller's data set, on top of whatever
        /// it already holds. Fill opens the connection if it is closed and closes it again
        /// afterwards, but it leaves an already open connection open, so the caller controls the
        /// connection state.
        /// </summary>
        public static void SelectProjectRoles(SqlConnection connection, int userId, int projectId, UserRoleProjectSiteDataSet dataSet) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersProjectRolesSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            adapter.SelectCommand.Connection = connection;
            adapter.Fill(dataSet.UserRoleProjectSite);
        }
    }
}
