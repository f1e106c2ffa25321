using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Data.Dao.Security
{
    /// <summary>
    /// The user lists a task can be assigned from (TaskManager.GetUserList), which only the older
    /// 042 UsersDAO had: it read them through dbo.DoesUserHaveProjectSiteLevelRole, here the
    /// unexpired rows of dbo.UserProjectSiteRole are read instead. Only active, undeleted staff
    /// users are listed, by last and first name.
    /// </summary>
    public static partial class UsersDAO
    {
        /// <summary>
        /// Users holding the subject-management or subject-management-reader role at any site of
        /// the project.
        /// </summary>
        public static List<DisplayUser> GetProjectSubjectUsers(int projectId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetProjectSubjectUsersQuery, projectId).ToList();
            }
        }

        /// <summary>
        /// Users of the customer who hold a site role on at least one project of the customer where
        /// the caller holds one too.
        /// </summary>
        public static List<DisplayUser> GetCustomerUsersInUsersProjects(int callersUserId, int customerId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetCustomerUsersInUsersProjectsQuery, callersUserId, customerId).ToList();
            }
        }

        private static partial class LinqQuery
        {
            internal static readonly Expression<Func<SecurityDataContext, int, IQueryable<DisplayUser>>> GetProjectSubjectUsersQuery =
                (context, projectId) =>
                    context.User
                        .Where(u => !u.IsDeleted && u.IsActive && u.UserTypeId == (int)UserType.Normal &&
                                    context.UserProjectSiteRole.Any(r => r.UserId == u.UserId && r.ProjectId == projectId &&
                                                                         (r.RoleId == UserRoleEnum.SUBJECT_MANAGEMENT.IntValue ||
                                                                          r.RoleId == UserRoleEnum.SUBJECT_MANAGEMENT_READER.IntValue) &&
                                                                         (r.ExpirationDate == null || r.ExpirationDate > DateTime.Now)))
                        .OrderBy(u => u.LastName)
                        .ThenBy(u => u.FirstName)
                        .Select(u => new DisplayUser(u.UserId, u.Username, u.FirstName, u.MiddleInitial, u.LastName, u.EmailAddress));

            internal static readonly Expression<Func<SecurityDataContext, int, int, IQueryable<DisplayUser>>> GetCustomerUsersInUsersProjectsQuery =
                (context, callersUserId, customerId) =>
                    context.User
                        .Where(u => !u.IsDeleted && u.IsActive && u.UserTypeId == (int)UserType.Normal &&
                                    context.Project.Any(p => p.CustomerId == customerId &&
                                                             context.UserProjectSiteRole.Any(r => r.UserId == callersUserId && r.ProjectId == p.ProjectId &&
                                                                                                  (r.ExpirationDate == null || r.ExpirationDate > DateTime.Now)) &&
                                                             context.UserProjectSiteRole.Any(r => r.UserId == u.UserId && r.ProjectId == p.ProjectId &&
                                                                                                  (r.ExpirationDate == null || r.ExpirationDate > DateTime.Now))))
                        .OrderBy(u => u.LastName)
                        .ThenBy(u => u.FirstName)
                        .Select(u => new DisplayUser(u.UserId, u.Username, u.FirstName, u.MiddleInitial, u.LastName, u.EmailAddress));
        }
    }
}
