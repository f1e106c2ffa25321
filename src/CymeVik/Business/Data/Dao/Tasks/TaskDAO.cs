/*
 * Reads and writes Task rows through LINQ to SQL. Every read builds a non-tracking
 * TaskDataContext, either on its own connection or on a caller's connection and transaction. It
 * then hands one of the LinqQuery expressions, plus a task id or a ParameterList, to
 * CompiledQueryExecutor. The list methods fill only the ParameterList fields their query reads,
 * and TaskFilter's completion, lock and user-id settings narrow the results. Save and Delete open
 * a connection from SqlConnectionFactory, begin a transaction, queue work on an update context,
 * submit and commit, rolling back and rethrowing on any exception. Deletions are first gathered
 * into a list, and DeleteEntityList then attaches and removes each one.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Tasks
{
    public static class TaskDAO
    {
        /// <summary>
        /// Read once at type initialization; the user queries compare UserProjectSiteRole.RoleId
        /// against this value, both for equality and for inequality.
        /// </summary>
        private static readonly int SubjectManagementRoleId = UserRoleEnum.SUBJECT_MANAGEMENT.IntValue;

        #region GetByKey/GetTaskByKey operations

        /// <summary>
        /// Runs inside the caller's connection and transaction. The depth Int32.MaxValue is capped
        /// to 1 by GetDefaultLoadOptions. LinqQuery.GetByKey uses Single, so a task id with no row
        /// throws InvalidOperationException rather than returning null.
        /// </summary>
        internal static Task GetByKey(SqlConnection connection, SqlTransaction transaction, int taskId)
        {
            using (TaskDataContext context = GetDataContextForSelect(connection, transaction))
            {
                // LoadOptions is assigned right after the context is created and before any query
                // runs on it, as LINQ to SQL requires.
                context.LoadOptions = GetLoadOptions("GetByKey", Int32.MaxValue);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, taskId);
            }
        }

        /// <summary>
        /// Unlike GetByKey, this returns null when no row matches, because the queryable form is
        /// finished with SingleOrDefault; no load options are set.
        /// </summary>
        public static Task GetTaskByKey(int taskId)
        {
            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByPrimaryKey, taskId).SingleOrDefault();
            }
        }

        /// <summary>
        /// Uses its own connection. childDepth only selects a cached DataLoadOptions entry, and any
        /// value of 1 or more is treated as 1.
        /// </summary>
        public static Task GetByKey(int taskId, int childDepth)
        {
            using (TaskDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, taskId);
            }
        }

        #endregion

        #region GetCurrentList operations

        /// <summary>
        /// Carries every possible argument of the list queries in one value. Each caller sets only
        /// what its query reads, and the rest keep their defaults: 0 for the ints, null for
        /// ProjectId and Filter, and DateTime.MinValue for ToDateToUse.
        /// </summary>
        private struct ParameterList
        {
            #region Private Members

            public int UserId;
            public int CustomerId;
            public int WorkspaceId;
            public int? ProjectId;
            public int SubjectId;
            public DateTime ToDateToUse;
            public TaskFilter Filter;

            #endregion
        }

        /// <summary>
        /// Uses a new connection and returns the workspace's non-deleted tasks that pass the
        /// filter, ordered by StartDate. filter must not be null, because filter.ToDate is read
        /// before the query runs.
        /// </summary>
        public static List<Task> GetWorkspaceTaskList(int workspaceId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.WorkspaceId = workspaceId;
            parameters.Filter = filter;
            parameters.ToDateToUse = GetToDateToUse(filter.ToDate);

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.WorkspaceTasksQuery, parameters).ToList();
            }
        }

        /// <summary>
        /// Uses the same query and parameters as the public overload, but runs on the caller's
        /// connection and, when it is not null, on the caller's transaction.
        /// </summary>
        internal static List<Task> GetWorkspaceTaskList(SqlConnection connection, SqlTransaction transaction, int workspaceId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.WorkspaceId = workspaceId;
            parameters.Filter = filter;
            parameters.ToDateToUse = GetToDateToUse(filter.ToDate);

            using (TaskDataContext context = GetDataContextForSelect(connection, transaction))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.WorkspaceTasksQuery, parameters).ToList();
            }
        }
       
        /// <summary>
        /// Counts all non-deleted tasks of the workspace. No filter is taken, so Filter stays null,
        /// which WorkspaceTaskCountQuery never reads.
        /// </summary>
        public static int GetWorkspaceTaskCount(int workspaceId)
        {
            ParameterList parameters = new ParameterList();
            parameters.WorkspaceId = workspaceId;

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.WorkspaceTaskCountQuery, parameters);
            }
        }

        /// <summary>
        /// Returns tasks assigned to userId. A null projectId removes the project narrowing from
        /// the site-role branch of UsersTasksQuery, while the subject-contact branch never looks at
        /// it.
        /// </summary>
        public static List<Task> GetUsersTaskList(int userId, int customerId, int? projectId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.UserId = userId;
            parameters.CustomerId = customerId;
            parameters.ProjectId = projectId;
            parameters.Filter = filter;
            parameters.ToDateToUse = GetToDateToUse(filter.ToDate);

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.UsersTasksQuery, parameters).ToList();
            }
        }

        /// <summary>
        /// Returns the subject's non-deleted tasks within projectId that pass the filter, ordered
        /// by StartDate.
        /// </summary>
        public static List<Task> GetSubjectTaskList(int projectId, int subjectId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.ProjectId = projectId;
            parameters.SubjectId = subjectId;
            parameters.Filter = filter;
            parameters.ToDateToUse = GetToDateToUse(filter.ToDate);

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.SubjectTasksQuery, parameters).ToList();
            }
        }

        /// <summary>
        /// Returns one StartDate per matching task in ascending order, so two tasks starting at the
        /// same moment give the same value twice. The filters match those of GetWorkspaceTaskList.
        /// </summary>
        public static List<DateTime> GetWorkspaceTasksDueDateList(int workspaceId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.WorkspaceId = workspaceId;
            parameters.Filter = filter;

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.WorkspaceTasksDueDatesQuery, parameters).ToList();
            }
        }

        /// <summary>
        /// Date counterpart of GetUsersTaskList, with the same assignment, workspace-membership and
        /// project-role conditions.
        /// </summary>
        public static List<DateTime> GetUsersTasksDueDateList(int userId, int customerId, int? projectId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.UserId = userId;
            parameters.CustomerId = customerId;
            parameters.ProjectId = projectId;
            parameters.Filter = filter;

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.UsersTasksDueDateQuery, parameters).ToList();
            }
        }
        /// <summary>
        /// Date counterpart of GetSubjectTaskList: the StartDate values of the subject's matching
        /// tasks in projectId, in ascending order.
        /// </summary>
        public static List<DateTime> GetSubjectTasksDueDateList(int projectId, int subjectId, TaskFilter filter)
        {
            ParameterList parameters = new ParameterList();
            parameters.ProjectId = projectId;
            parameters.SubjectId = subjectId;
            parameters.Filter = filter;

            using (TaskDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.SubjectTasksDueDatesQuery, parameters).ToList();
            }
        }

        /// <summary>
        /// Clamps an optional end date to what a SQL Server datetime can hold. Null gives
        /// SqlDateTime.MaxValue. Any value in the same year as that maximum also gives
        /// SqlDateTime.MaxValue, for example DateTime.MaxValue, which lies in that year but beyond
        /// the SQL limit. Every earlier value is returned unchanged.
        /// </summary>
        private static DateTime GetToDateToUse(DateTime? toDate)
        {
            if (!toDate.HasValue)
            {
                return SqlDateTime.MaxValue.Value;
            }
            else
            {
                // Because only the years are compared, any value from the first instant of the
                // maximum's year onward is clamped, even one that SQL Server could store.
                if (toDate.Value.Year >= SqlDateTime.MaxValue.Value.Year)
                {
                    return SqlDateTime.MaxValue.Value;
                }
                else
                {
                    return toDate.Value;
                }
            }
        }

        #endregion GetCurrentList operations

        #region Update operations

        /// <summary>
        /// Only queues the insert on the caller's WorkspaceDataContext; nothing is written until
        /// that context's SubmitChanges runs.
        /// </summary>
        internal static void InsertTaskForCopy(WorkspaceDataContext context, Task task)
        {
            context.GetTable<Task>().InsertOnSubmit(task);
        }

        /// <summary>
        /// Runs the stored procedure dbo.TaskAllUsersInProjectUpdate with the three ids on its own
        /// connection, outside any transaction. A SqlException is passed to
        /// SqlUtil.HandleSqlException, and the connection is closed in finally whether or not the
        /// call succeeded.
        /// </summary>
        public static void ChangeUserOnAllTasksInProject(int projectId, int originalUserId, int newUserId)
        {
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.TaskAllUsersInProjectUpdate");
            cmd.Connection = connection;
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", new SqlInt32(projectId), false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OriginalUserId", new SqlInt32(originalUserId), false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("NewUserId", new SqlInt32(newUserId), false));

            try
            {
                connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException(ex);
            }
            finally
            {
                connection.Close();
            }
        }
        #endregion

        #region Save operations

        /// <summary>
        /// Always returns false, so Save always goes on to the generic transactional path.
        /// </summary>
        private static bool SaveCustom(Task obj)
        {
            return false;
        }

        /// <summary>
        /// The order matters. SaveTask queues the insert or attach, SubmitChanges writes it,
        /// DeleteEntityList then deletes any gathered entities, and only after Commit is obj.Reset
        /// called. If anything throws, the transaction is rolled back, a ChangeConflictException is
        /// first passed to SqlUtil.HandleSqlException, and the exception is rethrown without Reset
        /// running.
        /// </summary>
        public static void Save(Task obj)
        {
            if (SaveCustom(obj))
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            // The connection must be open before BeginTransaction. The context below is bound to
            // this connection and transaction, so its SubmitChanges calls take part in the
            // transaction.
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                using (TaskDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    SaveTask(context, obj, deletedEntities);

                    context.SubmitChanges();

                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
                obj.Reset();
            }
            catch (Exception e)
            {
                transaction.Rollback();
                if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// IsInsert chooses the operation. A new task is queued with InsertOnSubmit. Any other task
        /// is attached, as modified when IsModified is true and as unchanged otherwise, so an
        /// unmodified existing task produces no UPDATE.
        /// </summary>
        internal static void SaveTask(TaskDataContext context, Task obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.Task.InsertOnSubmit(obj);
            } else
            {
                context.Task.Attach(obj, obj.IsModified);
            }
        }

        /// <summary>
        /// Queues each task of the set; nothing is submitted here.
        /// </summary>
        public static void SaveTaskList(TaskDataContext context, EntitySet<Task> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Task entity in list)
            {
                SaveTask(context, entity, deletedEntities);
            }
        }

        #endregion

        #region Delete operations
        /// <summary>
        /// Always returns false, so Delete(int) always loads and deletes the task itself.
        /// </summary>
        private static bool DeleteCustom(int taskId)
        {
            return false;
        }

        /// <summary>
        /// Loads the task with its own read context before opening the write connection, then
        /// deletes it inside a transaction; the load goes through LinqQuery.GetByKey, which uses
        /// Single.
        /// </summary>
        public static void Delete(int taskId)
        {
            if (DeleteCustom(taskId))
                return;

            Task obj = GetByKey(taskId, Int32.MaxValue);
            if (obj == null)
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteTask(obj, deletedEntities);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                using (TaskDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
            }
            catch (Exception e)
            {
                transaction.Rollback();
                if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Deletes the given task without reloading it. The instance is attached to a fresh update
        /// context as unchanged and then deleted, so its key has to identify an existing row for
        /// the delete to go through.
        /// </summary>
        public static void Delete(Task obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteTask(obj, deletedEntities);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                using (TaskDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
            }
            catch (Exception e)
            {
                transaction.Rollback();
                if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Only records the task for later deletion; the database is touched when DeleteEntityList
        /// runs.
        /// </summary>
        internal static void DeleteTask(Task obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Gathers every task of the set into deletedEntities without touching the database.
        /// </summary>
        public static void DeleteTaskList(TaskDataContext context, EntitySet<Task> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Task entity in list)
            {
                DeleteTask(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Each gathered entity is attached to this context as unchanged, marked for deletion and
        /// submitted at once, giving one DELETE per entity in list order. GetEntityType picks the
        /// table, so the list may mix entity types. A failure partway stops the loop with the
        /// earlier deletes already sent inside the caller's transaction, which the callers shown
        /// here roll back.
        /// </summary>
        internal static void DeleteEntityList(TaskDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        #endregion

        #region Data context related methods

        #region GetDataContextForUpdate operations
        /// <summary>
        /// Change tracking stays on for updates, and DeferredLoadingEnabled is off, so navigation
        /// properties are not loaded on access.
        /// </summary>
        private static TaskDataContext GetDataContextForUpdate()
        {
            return new TaskDataContext
            {
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// Binds the context to the caller's open connection and its transaction, so that every
        /// SubmitChanges on it takes part in that transaction.
        /// </summary>
        private static TaskDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new TaskDataContext(connection)
            {
                Transaction = transaction,
                DeferredLoadingEnabled = false
            };
        }
        #endregion

        #region GetDataContextForSelect operations
        /// <summary>
        /// With ObjectTrackingEnabled off the context is read-only: the returned tasks are not
        /// tracked, cannot be submitted through it, and get no deferred loading.
        /// </summary>
        private static TaskDataContext GetDataContextForSelect()
        {
            return new TaskDataContext
            {
                ObjectTrackingEnabled = false
            };
        }

        /// <summary>
        /// A null transaction is allowed and leaves the context running on the connection alone.
        /// </summary>
        private static TaskDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            TaskDataContext context = new TaskDataContext(connection);
            if (transaction != null)
                context.Transaction = transaction;
            context.ObjectTrackingEnabled = false;
            return context;
        }
        #endregion

        #region Load options
        /// <summary>
        /// sourceMethod has no effect on the result; every caller gets the default options for the
        /// depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// A depth of 1 or more becomes 1, so 5 and Int32.MaxValue share the entry keyed TaskDAO
        /// and 1, while 0 or a negative depth keeps its own key. On a miss, an empty
        /// DataLoadOptions with no LoadWith rules is created, and the value returned by
        /// LoadOptionsCache.Add is used.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 1)
            {
                childDepth = 1;
            }
            DataLoadOptions loadOptions = LoadOptionsCache.Get("TaskDAO", childDepth);
            if (loadOptions != null) return loadOptions;
            loadOptions = new DataLoadOptions();

            return LoadOptionsCache.Add("TaskDAO", childDepth, loadOptions);
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Sets the user, reference id, project name and workspace name on the task, then returns
        /// the same instance it was given.
        /// </summary>
        private static Task SetExtendedProperties(Task task, DisplayUser user, string projectName, string workspaceName, string referenceId)
        {
            task.User = user;
            task.ReferenceId = referenceId;
            task.ProjectName = projectName;
            task.WorkspaceName = workspaceName;
            return task;
        }

        #endregion

        #region Linq to Sql specializations

        /// <summary>
        /// Holds the queries as expression trees that take a TaskDataContext and either a
        /// ParameterList or a task id; they are handed to CompiledQueryExecutor rather than run
        /// directly.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// Selects the workspace's non-deleted tasks, filtered by completion, lock state and
            /// assignee, and a null IsComplete or IsLocked skips that test. An ANDCount of 0 skips
            /// the assignee test. Otherwise an ORList of exactly [-1] selects unassigned tasks, and
            /// any other ORList selects tasks assigned to one of its ids. For example, [4, 7] gives
            /// the tasks of users 4 and 7, while [-1, 4] gives only user 4's tasks, because the
            /// unassigned case needs -1 to be the only entry.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<Task>>> WorkspaceTasksQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.WorkspaceId == parameters.WorkspaceId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null ||
                           tasks.IsComplete == (parameters.Filter.IsComplete == true)) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == (parameters.Filter.IsLocked == true)) &&
                           (parameters.Filter.UserIds.ANDCount == 0 ||
                           ((((parameters.Filter.UserIds.ORList.Count == 1 && parameters.Filter.UserIds.ORList[0] == -1) &&
                           tasks.AssignedToUserId == null) ||
                           (tasks.AssignedToUserId != null && ((tasks.AssignedToUserId != null && parameters.Filter.UserIds.ORList.Contains((int)tasks.AssignedToUserId)))))))
                     orderby tasks.StartDate ascending
                     select tasks;

            /// <summary>
            /// Unlike WorkspaceTasksQuery, this applies no filter beyond workspace and deletion,
            /// and Count runs in the database, returning a single int.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, int>> WorkspaceTaskCountQuery =
                    (context, parameters) =>
                        (from tasks in context.Task
                        where tasks.WorkspaceId == parameters.WorkspaceId &&
                              tasks.IsDeleted == false
                        select tasks).Count();

            /// <summary>
            /// A task is returned only if its workspace lists no users or lists the user (the
            /// workspace users took the place of the workspace's lead and secondary user). The user
            /// must also be tied to the task's project, either as a subject contact (the
            /// subject-management role at the site of a subject of the project, which took the place
            /// of the subject's screener, consent and lead users) or through a non-subject-management
            /// site role, narrowed to ProjectId when it is given.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<Task>>> UsersTasksQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.AssignedToUserId == parameters.UserId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null ||
                            tasks.IsComplete == (bool)parameters.Filter.IsComplete) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == parameters.Filter.IsLocked == true) &&
                           (!context.WorkspaceUser.Any(wu => wu.WorkspaceId == tasks.WorkspaceId) ||
                            context.WorkspaceUser.Any(wu => wu.WorkspaceId == tasks.WorkspaceId && wu.UserId == parameters.UserId)) &&
                           (context.ProjectSubject.Any(sub => sub.ProjectId == tasks.Project.ProjectId &&
                                                       context.Subject.Any(s => s.SubjectId == sub.SubjectId && s.IsDeleted == false) &&
                                                       context.UserProjectSiteRole.Any(r => r.UserId == parameters.UserId &&
                                                                                       r.ProjectId == sub.ProjectId &&
                                                                                       r.SiteId == sub.SiteId &&
                                                                                       r.RoleId == SubjectManagementRoleId)) ||
                            context.Project.Any(p => p.ProjectId == tasks.ProjectId &&
                                                 (parameters.ProjectId == null ||
                                                  p.ProjectId == parameters.ProjectId) &&
                                                 context.UserProjectSiteRole.Any(wur => wur.ProjectId == tasks.ProjectId &&
                                                                               wur.UserId == parameters.UserId &&
                                                                               wur.RoleId != SubjectManagementRoleId)))
                     orderby tasks.StartDate ascending
                     select tasks;

            /// <summary>
            /// Selects the subject's tasks within ProjectId that pass the completion and lock
            /// filters. A task is dropped when any user tied to the same subject has a non-null
            /// PrimaryCustomerId different from CustomerId, while users with no primary customer
            /// never exclude it.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<Task>>> SubjectTasksQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.SubjectId == parameters.SubjectId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null ||
                            tasks.IsComplete == (bool)parameters.Filter.IsComplete) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == (bool)parameters.Filter.IsLocked) &&
                           !context.User.Any(u => u.SubjectId == tasks.SubjectId &&
                                                  u.PrimaryCustomerId != null && u.PrimaryCustomerId != parameters.CustomerId) &&
                           tasks.ProjectId == parameters.ProjectId
                     orderby tasks.StartDate ascending
                     select tasks;

            /// <summary>
            /// Same conditions as WorkspaceTasksQuery, but each matching task is projected to its
            /// StartDate.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<DateTime>>> WorkspaceTasksDueDatesQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.WorkspaceId == parameters.WorkspaceId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null || tasks.IsComplete == (bool)parameters.Filter.IsComplete) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == (bool)parameters.Filter.IsLocked) &&
                           (parameters.Filter.UserIds.ANDCount == 0 ||
                           ((((parameters.Filter.UserIds.ORList.Count == 1 && parameters.Filter.UserIds.ORList[0] == -1) &&
                           tasks.AssignedToUserId == null) ||
                           (tasks.AssignedToUserId != null && ((tasks.AssignedToUserId != null && parameters.Filter.UserIds.ORList.Contains((int)tasks.AssignedToUserId)))))))
                     orderby tasks.StartDate ascending
                     select tasks.StartDate;

            /// <summary>
            /// Same conditions as UsersTasksQuery, returning StartDate values in ascending order.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<DateTime>>> UsersTasksDueDateQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.AssignedToUserId == parameters.UserId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null || tasks.IsComplete == (bool)parameters.Filter.IsComplete) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == parameters.Filter.IsLocked == true) &&
                           (!context.WorkspaceUser.Any(wu => wu.WorkspaceId == tasks.WorkspaceId) ||
                            context.WorkspaceUser.Any(wu => wu.WorkspaceId == tasks.WorkspaceId && wu.UserId == parameters.UserId)) &&
                           (context.ProjectSubject.Any(sub => sub.ProjectId == tasks.Project.ProjectId &&
                                                       context.Subject.Any(s => s.SubjectId == sub.SubjectId && s.IsDeleted == false) &&
                                                       context.UserProjectSiteRole.Any(r => r.UserId == parameters.UserId &&
                                                                                       r.ProjectId == sub.ProjectId &&
                                                                                       r.SiteId == sub.SiteId &&
                                                                                       r.RoleId == SubjectManagementRoleId)) ||
                            context.Project.Any(p => p.ProjectId == tasks.ProjectId &&
                                                 (parameters.ProjectId == null ||
                                                  p.ProjectId == parameters.ProjectId) &&
                                                   context.UserProjectSiteRole.Any(wur => wur.ProjectId == tasks.ProjectId &&
                                                                                 wur.UserId == parameters.UserId &&
                                                                                 wur.RoleId != SubjectManagementRoleId))
                            )
                     orderby tasks.StartDate ascending
                     select tasks.StartDate;

            /// <summary>
            /// Same conditions as SubjectTasksQuery, returning StartDate values in ascending order.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, ParameterList, IQueryable<DateTime>>> SubjectTasksDueDatesQuery =
                    (context, parameters) =>
                     from tasks in context.Task
                     where tasks.SubjectId == parameters.SubjectId &&
                           tasks.IsDeleted == false &&
                           (parameters.Filter.IsComplete == null || tasks.IsComplete == (bool)parameters.Filter.IsComplete) &&
                           (parameters.Filter.IsLocked == null || tasks.IsLocked == (bool)parameters.Filter.IsLocked) &&
                           !context.User.Any(u => u.SubjectId == tasks.SubjectId &&
                                                  u.PrimaryCustomerId != null && u.PrimaryCustomerId != parameters.CustomerId) &&
                           tasks.ProjectId == parameters.ProjectId
                     orderby tasks.StartDate ascending
                     select tasks.StartDate;

            /// <summary>
            /// Returns the rows with this TaskId as a queryable, leaving the choice of Single or
            /// SingleOrDefault to the caller.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, int, IQueryable<Task>>> GetByPrimaryKey = (context, taskId) =>
                from u in context.Task
                where u.TaskId == taskId
                select u;

            /// <summary>
            /// Single runs as part of the query, so no matching row, or more than one, throws
            /// InvalidOperationException.
            /// </summary>
            internal static readonly Expression<Func<TaskDataContext, int, Task>> GetByKey = (context, taskId) =>
                context.Task.Single(u => u.TaskId == taskId);
        }

        #endregion
    }
}
