/*
 * Reads variable groups without writing anything. Each public method opens a select-only data
 * context (optionally on the caller's connection and transaction), passes one of the LinqQuery
 * expression trees and its single argument to CompiledQueryExecutor, and returns the result before
 * the context is disposed. Most queries join VariableGroup to CurrentVariableGroup on the group
 * identity, so only rows listed in CurrentVariableGroup come back. DoesNameExistQuery and
 * GetVariableGroupNameQuery read VariableGroup directly, so they can match any row. The list
 * methods call ToList inside the using block, so the query runs while the context is still open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using NLog;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
    public static partial class VariableGroupDAO
    {


        #region Compiled Linq Queries

        private static partial class LinqQuery
        {
            /// <summary>
            /// True when at least one VariableGroup row for the customer has exactly this name.
            /// There is no join to CurrentVariableGroup, so rows that are not current also count.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, string, bool>>
                DoesNameExistQuery =
                    (db, customerId, variableGroupName) =>
                        db.VariableGroup.
                            Where(vg => vg.CustomerId == customerId && vg.VariableGroupName == variableGroupName).
                            Any();

            /// <summary>
            /// Looks up the current row by VariableGroupId and wraps its VariableGroupIdentity in
            /// an Identity. When no current row matches, FirstOrDefault yields the default value of
            /// Identity.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, Common.Core.DataTypes.Identity>>
                GetCurrentIdentityQuery =
                    (db, variableGroupId) =>
                        db.CurrentVariableGroup.
                            Where(cvg => cvg.VariableGroupId == variableGroupId).
                            Select(cvg => new Common.Core.DataTypes.Identity(cvg.VariableGroupIdentity)).
                            FirstOrDefault();

            /// <summary>
            /// Returns all current Subject-category groups of a customer, with DisplayOrder taken
            /// from the current row. The cast to int? lets the non-nullable VariableGroupIdentity
            /// be compared with the key on CurrentVariableGroup. No ordering is applied, so callers
            /// must not rely on the order of the rows.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariableGroup>>>
                GetUniversalSubjectVariableGroupsQuery =
                    (db, customerId) =>
                        from vg in db.VariableGroup
                        join cvg in db.CurrentVariableGroup on (int?) vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                        where vg.CustomerId == customerId && vg.CategoryId == (int)VariableGroupCategory.Subject
                        select (IVariableGroup) new VariableGroupImpl(vg.VariableGroupId,
                            (Common.Core.DataTypes.Identity) vg.VariableGroupIdentity, vg.VariableGroupName,
                            vg.Description, (VariableGroupCategory) vg.CategoryId, cvg.DisplayOrder, vg.IsActive,
                            vg.AllowOtherProjectsToCopy);

            /// <summary>
            /// A current group qualifies when the project owns it, or when it is a Subject group
            /// with at least one variable linked to the project through SubjectVariableInProject.
            /// For example, a Subject group whose variables are all linked only to other projects
            /// is left out. Results are sorted by CategoryId, then DisplayOrder.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariableGroup>>>
                GetVariableGroupsForProjectQuery =
                    (db, projectId) =>
                        from vg in db.VariableGroup
                        join cvg in db.CurrentVariableGroup on (int?) vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                        where vg.ProjectId == projectId ||
                              (vg.CategoryId == (int)VariableGroupCategory.Subject &&
                               db.SubjectVariableInProject.Any(svip => svip.ProjectId == projectId &&
                                   db.Variable.Any(v => v.VariableGroupIdentity == vg.VariableGroupIdentity &&
                                                        svip.VariableId == v.VariableId)))
                        orderby vg.CategoryId, cvg.DisplayOrder
                        select (IVariableGroup) new VariableGroupImpl(vg.VariableGroupId,
                            (Common.Core.DataTypes.Identity) vg.VariableGroupIdentity, vg.VariableGroupName,
                            vg.Description, (VariableGroupCategory) vg.CategoryId, cvg.DisplayOrder, vg.IsActive,
                            vg.AllowOtherProjectsToCopy);

            /// <summary>
            /// The subject branch now also needs the linked variable to be a
            /// SubjectSearchParameter. The outer condition needs at least one flagged variable
            /// somewhere in the group. For a project-owned group, that flagged variable does not
            /// have to be linked to the project. A project-owned group with no flagged variable is
            /// excluded.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariableGroup>>>
                GetVariableGroupsWithSubjectSearchVariablesForProjectQuery =
                    (db, projectId) =>
                        from vg in db.VariableGroup
                        join cvg in db.CurrentVariableGroup on (int?) vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                        where (vg.ProjectId == projectId ||
                               (vg.CategoryId == (int)VariableGroupCategory.Subject &&
                                db.SubjectVariableInProject.Any(svip => svip.ProjectId == projectId &&
                                    db.Variable.Any(v => v.VariableGroupIdentity == vg.VariableGroupIdentity &&
                                                         svip.VariableId == v.VariableId &&
                                                         v.SubjectSearchParameter)))) &&
                              db.Variable.Any(v => v.VariableGroupIdentity == vg.VariableGroupIdentity &&
                                                   v.SubjectSearchParameter)
                        orderby vg.CategoryId, cvg.DisplayOrder
                        select (IVariableGroup) new VariableGroupImpl(vg.VariableGroupId,
                            (Common.Core.DataTypes.Identity) vg.VariableGroupIdentity, vg.VariableGroupName,
                            vg.Description, (VariableGroupCategory) vg.CategoryId, cvg.DisplayOrder, vg.IsActive,
                            vg.AllowOtherProjectsToCopy);

            /// <summary>
            /// Finds the name by VariableGroupIdentity without the current join, so any row with
            /// that identity can supply it. Returns null when there is none.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, string>>
                GetVariableGroupNameQuery =
                    (db, variableGroupIdentity) =>
                        db.VariableGroup.
                            Where(vg => vg.VariableGroupIdentity == variableGroupIdentity).
                            Select(vg => vg.VariableGroupName).
                            FirstOrDefault();

            /// <summary>
            /// Resolves the name through the current row that carries this VariableGroupId. Returns
            /// null when that id has no current row.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, string>>
                GetVariableGroupNameByIdQuery =
                    (db, variableGroupId) =>
                        (from vg in db.VariableGroup
                         join cvg in db.CurrentVariableGroup on (int?) vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                         where cvg.VariableGroupId == variableGroupId
                         select vg.VariableGroupName).
                            FirstOrDefault();
        }

        #endregion

        #region Custom DAO Methods - alter these functions will not change future auto-generations

        /// <summary>
        /// Uses the caller's SqlContext, so the check runs on the caller's connection and
        /// transaction and sees uncommitted inserts made there. A null context falls back to a
        /// fresh connection.
        /// </summary>
        public static bool DoesNameExist(int customerId, String name, SqlContext context)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect(context))
            {
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, String, bool>(db,
                        LinqQuery.DoesNameExistQuery, customerId, name);
            }
        }

        public static List<IVariableGroup> GetUniversalSubjectVariableGroups(int customerId)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                // ToList materialises the rows before the using block disposes the context. A
                // lazily evaluated IQueryable would be enumerated against a disposed context.
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, IQueryable<IVariableGroup>>(db,
                        LinqQuery.GetUniversalSubjectVariableGroupsQuery, customerId).
                        ToList();
            }
        }

        public static List<IVariableGroup> GetAllCurrentVariableGroupsForProject(int projectId)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, IQueryable<IVariableGroup>>(db,
                        LinqQuery.GetVariableGroupsForProjectQuery, projectId).ToList();
            }
        }


        /// <summary>
        /// Gets the current identity (VariableGroupVersionIdentity) for a variable
        /// group.  If this is being called from within a subject's data entry form,
        /// and the variable group has been changed since that subject was last
        /// saved, this identity will be different from the identity recorded when the
        /// subject was last saved.
        /// </summary>
        /// <param name="variableGroupId"></param>
        /// <returns></returns>
        public static Common.Core.DataTypes.Identity GetCurrentIdentity(int variableGroupId)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, Common.Core.DataTypes.Identity>(db,
                        LinqQuery.GetCurrentIdentityQuery, variableGroupId);
            }
        }


        /// <summary>
        /// Gets an ordered list of variable groups for a project, where only the latest
        /// version is returned, and where only variable groups that have at least one
        /// variable in the project that's marked as SubjectSearchParameter is returned.
        /// </summary>
        public static List<IVariableGroup> GetVariableGroupsWithSubjectSearchVariablesForProject(int projectId)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, IQueryable<IVariableGroup>>(db,
                        LinqQuery.GetVariableGroupsWithSubjectSearchVariablesForProjectQuery, projectId).ToList();
            }
        }


        public static String GetVariableGroupName(Common.Core.DataTypes.Identity variableGroupIdentity)
        {
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                // Identity is converted to int explicitly, because the compiled expression takes
                // an int parameter.
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, String>(db,
                        LinqQuery.GetVariableGroupNameQuery, (int) variableGroupIdentity);
            }
        }

        public static String GetVariableGroupName(int variableGroupId)
        {
            // Unlike the Identity overload, this name lookup is limited to groups that have a
            // current row.
            using (VariableGroupDataContext db = GetDataContextForSelect())
            {
                return
                    CompiledQueryExecutor.Execute<VariableGroupDataContext, int, String>(db,
                        LinqQuery.GetVariableGroupNameByIdQuery, variableGroupId);
            }
        }


        /// <summary>
        /// Exposes the private select-context factories to other code in the assembly. They can
        /// then share the caller's transaction or a fresh connection.
        /// </summary>
        internal static VariableGroupDataContext GetVariableGroupDataContextForSelect(SqlContext context)
        {
            return GetDataContextForSelect(context);
        }

        internal static VariableGroupDataContext GetVariableGroupDataContextForSelect()
        {
            return GetDataContextForSelect();
        }

        #endregion
    }
}
