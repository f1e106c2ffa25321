/*
 * Reads variables and related facts for variable groups in two ways: by running the LINQ
 * expressions of the nested LinqQuery class through CompiledQueryExecutor on a
 * VariableGroupDataContext, or by calling stored procedures through SqlCommand. Most lookups find
 * a variable group's current revision by joining CurrentVariableGroup on VariableGroupIdentity.
 * Results are turned into lists before the data context is disposed. GetVariablesOfVariableGroups
 * is the shared loader: it fills in the variables and missing values for a list of revision
 * identities, and callers then filter those variables or attach pick lists from
 * VariablePickListElementDAO. The universal subject variable methods share one SqlContext between
 * a LINQ query and a has-data procedure.
 */
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using static CymeVik.Data.Core.SqlUtil;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
    public static class VariableDAO
    {
        /// <summary>
        /// Returns the customer's special variables that are either customer-wide (ProjectId null)
        /// or tied to projectId, each given the VariableId of its joined Variable row; ToList runs
        /// the query while the data context is still open.
        /// </summary>
        public static IList<SpecialVariable> GetSpecialVariables
            (
            int customerId,
            int projectId,
            SqlContext dataContext
            )
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect(dataContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetSpecialVariablesQuery, customerId, projectId).ToList();
            }
        }

        /// <summary>
        /// Finds the global ids of the variable group (and its current revision) holding the
        /// variable with the customer, category and variable code; null when nothing matches.
        /// </summary>
        public static VariableGroupGlobalIds GetUniversalVariableGroupGlobalIds
            (
            int customerId,
            VariableGroupCategory category,
            string variableCode
            )
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetUniversalVariableGroupGlobalIdQuery, customerId, category, variableCode);
            }
        }

        /// <summary>
        /// Collects the identities of the project's current variable group revisions and loads all
        /// their variables in one call; a project with no current groups yields an empty list,
        /// because the loader skips the database call when it gets zero identities.
        /// </summary>
        public static List<IVariableExt> GetAllCurrentVariablesForProject(int projectId)
        {
            List<int> variableGroupIdentities = VariableGroupDAO.GetAllCurrentVariableGroupsForProject(projectId)
                .Select(vg => (int)vg.VariableGroupIdentity).ToList();
            return GetVariablesOfVariableGroups(variableGroupIdentities);
        }

        /// <summary>
        /// Finds the identity of the current revision of variableGroupId and loads that revision's
        /// variables, then optionally narrows them and attaches pick lists; with no current
        /// revision the result is empty and the subject-search filter is skipped.
        /// </summary>
        public static List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId, bool includePickLists, bool subjectSearchOnly)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                // The query selects a nullable identity, so FirstOrDefault gives null when
                // CurrentVariableGroup has no row for the group.
                int? variableGroupIdentity = CompiledQueryExecutor.Execute(context, LinqQuery.GetCurrentVariableGroupIdentityQuery, variableGroupId);
                List<IVariableExt> variables = variableGroupIdentity.HasValue
                    ? GetVariablesOfVariableGroups(new List<int> { variableGroupIdentity.Value })
                    : new List<IVariableExt>();

                // Keeps only variables whose SubjectSearchParameter flag is set in that revision;
                // the HashSet makes each membership test constant time.
                if (subjectSearchOnly && variableGroupIdentity.HasValue)
                {
                    HashSet<int> searchVariableIds = new HashSet<int>(CompiledQueryExecutor.Execute(context, LinqQuery.GetSubjectSearchVariableIdsQuery, variableGroupIdentity.Value));
                    variables = variables.Where(v => searchVariableIds.Contains(v.VariableId)).ToList();
                }

                if (includePickLists)
                {
                    // Pick lists are read through the same open data context and are keyed by
                    // VariableId, which is the key that AddPickListsToVariables looks up.
                    IDictionary<int, List<IPickListElement>> pickLists = VariablePickListElementDAO.GetAllCurrentPickListsForVariableGroup(context, variableGroupId);
                    AddPickListsToVariables(pickLists, variables);
                }

                return variables;
            }
        }

        /// <summary>
        /// When no variable has this id, FirstOrDefault returns the default value of
        /// VariableGroupCategory instead of throwing.
        /// </summary>
        public static VariableGroupCategory GetVariableGroupCategory(int variableId, SqlContext dataContext)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect(dataContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetVariableGroupCategoryQuery, variableId);
            }
        }

        public static VariableType GetVariableType(int variableId, SqlContext dataContext)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect(dataContext))
            {
                // The query selects a nullable type id, so a missing variable yields null and maps
                // to default(VariableType) instead of going through VariableType.GetByInt.
                int? variableTypeId = CompiledQueryExecutor.Execute(context, LinqQuery.GetVariableTypeQuery, variableId);
                return variableTypeId.HasValue ? VariableType.GetByInt(variableTypeId.Value) : default(VariableType);
            }
        }

        /// <summary>
        /// Returns the customer's subject-category variables from current group revisions, ordered
        /// by group display order and then by variable display order; when includeWhereUsed is set,
        /// each variable is also tagged with whether it has data in projectId.
        /// </summary>
        public static List<IVariable> GetUniversalSubjectVariables(int customerId, int projectId, bool includeWhereUsed)
        {
            List<IVariable> subjectVariables;

            using (SqlContext context = new SqlContext(isolationLevel: null))
            {
                using (VariableGroupDataContext vgdc = VariableGroupDAO.GetVariableGroupDataContextForSelect(context))
                {
                    // ToList materializes the rows before the data context is disposed; the outer
                    // SqlContext stays open for the has-data procedure that follows.
                    subjectVariables = CompiledQueryExecutor.Execute(vgdc, LinqQuery.GetUniversalSubjectVariablesQuery, customerId).ToList();
                }

                if (includeWhereUsed)
                {
                    List<HasDataMappingElement> hasDataList = GetUniversalSubjectVariableHasData(context, projectId);
                    // The has-data entries are keyed by VariableId and are applied through
                    // EntityUtils.AddHasData to the same variables, viewed as
                    // IReferenceableEntity.
                    EntityUtils.AddHasData(subjectVariables.Cast<IReferenceableEntity>().ToList(), hasDataList);
                }
            }
            return subjectVariables;
        }

        /// <summary>
        /// Runs dbo.VariableWhereUsedForUniversalSubjectVariableSelect for one variable and turns
        /// each result row into a UsingEntityWithParent through ReadUsingEntity, keeping the
        /// procedure's row order; no rows give an empty list.
        /// </summary>
        public static IList<UsingEntityWithParent> GetUniversalSubjectVariableWhereUsed(int variableId)
        {
            // set up return value
            IList<UsingEntityWithParent> usingEntityWithParentList = new List<UsingEntityWithParent>();

            // get command and connection
            SqlCommand command = CreateSqlCommand("dbo.VariableWhereUsedForUniversalSubjectVariableSelect");

            // parameters
            command.Parameters.Add(CreateIntParam("VariableId", variableId));
            command.Parameters.Add(CreateIntParam("SubjectVariableInProjectEntityTypeId", 53));
            command.Parameters.Add(CreateIntParam("SubjectVariableValueEntityTypeId", 54));

            using (SqlContext context = new SqlContext())
            {
                // The context sets up the command before it runs; the reader is disposed inside
                // the context's using block, so it closes before the context does.
                context.InitializeCommand(command);
                using (SqlDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // create UsingEntityWithParent from DataRow
                        UsingEntityWithParent usingEntity = ReadUsingEntity(dr);
                        // add to return list
                        usingEntityWithParentList.Add(usingEntity);
                    }
                }
            }

            return usingEntityWithParentList;
        }

        /// <summary>
        /// Loads the variables of the given variable group revisions (dbo.VariableGroupIdentitiesSelect)
        /// with their missing values; the procedure keys each missing value by variable identity.
        /// </summary>
        private static List<IVariableExt> GetVariablesOfVariableGroups(IList<int> variableGroupIdentities)
        {
            IDictionary<int, VariableGroupExtImpl> variableGroups = new Dictionary<int, VariableGroupExtImpl>();
            IDictionary<int, IVariableExt> variables = new Dictionary<int, IVariableExt>();
            List<IPickListElement> pickLists = new List<IPickListElement>();
            List<IMissingValue> missingValues = new List<IMissingValue>();

            // An empty identity list skips the database call, so the method returns an empty list.
            if (variableGroupIdentities.Count > 0)
            {
                CymeVik.Data.Dao.VariableGroupDAO.GetVariableGroups(variableGroupIdentities, new List<int>(), variableGroups, variables, pickLists, missingValues);
            }

            // Missing values carry a variable identity in their VariableId, so the variables are
            // re-indexed by VariableIdentity to match them; ToDictionary throws if two loaded
            // variables share an identity.
            Dictionary<int, IVariableExt> variablesByIdentity = variables.Values.ToDictionary(v => (int)v.VariableIdentity);
            foreach (IMissingValue missingValue in missingValues)
            {
                IVariableExt variable;
                // A missing value whose identity matches no loaded variable is dropped without
                // error.
                if (variablesByIdentity.TryGetValue(missingValue.VariableId, out variable))
                {
                    variable.MissingValues.Add(missingValue);
                }
            }

            return variables.Values.ToList();
        }

        /// <summary>
        /// Gives each categorical variable its pick-list elements from the VariableId-keyed
        /// dictionary; variables that are not categorical, or have no entry, keep their
        /// PickListElements unchanged. The foreach casts every element to VariableExtImpl, so the
        /// list must hold only that type.
        /// </summary>
        private static void AddPickListsToVariables(IDictionary<int, List<IPickListElement>> pickLists, List<IVariableExt> variables)
        {
            foreach (VariableExtImpl variable in variables)
            {
                List<IPickListElement> thesePickLists;
                if (variable.VariableType.IsCategorical() && pickLists.TryGetValue(variable.VariableId, out thesePickLists))
                {
                    variable.PickListElements = thesePickLists;
                }
            }
        }

        /// <summary>
        /// Runs dbo.SubjectVariableInProjectHasDataSelect on the caller's open connection, which
        /// this method uses but never disposes, and returns one VariableId/HasData pair per row.
        /// </summary>
        private static List<HasDataMappingElement> GetUniversalSubjectVariableHasData(SqlContext context, int projectId)
        {
            SqlCommand command = CreateSqlCommand("dbo.SubjectVariableInProjectHasDataSelect");
            command.Parameters.Add(CreateIntParam("ProjectId", projectId));
            command.Connection = context.Connection;

            List<HasDataMappingElement> hasDataList = new List<HasDataMappingElement>();
            using (SqlDataReader dr = command.ExecuteReader())
            {
                while (dr.Read())
                {
                    int variableId = ReadIntValue(dr, "VariableId");
                    bool hasData = ReadBit(dr, "HasData");

                    HasDataMappingElement map = new HasDataMappingElement(variableId, hasData);
                    hasDataList.Add(map);
                }
            }
            return hasDataList;
        }

        /// <summary>
        /// Query shapes held as expression trees; each takes the data context first and its
        /// parameters after, and each is run through CompiledQueryExecutor.Execute.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<VariableGroupDataContext, int, int, IQueryable<SpecialVariable>>> GetSpecialVariablesQuery =
                (ctx, customerId, projectId) =>
                                from special in ctx.SpecialVariable
                                join v in ctx.Variable on special.VariableIdentity equals v.VariableIdentity
                                where special.CustomerId == customerId && (special.ProjectId == null || special.ProjectId == projectId)
                                select SpecialVariable.PopulateVariableId(special, v.VariableId);

            /// <summary>
            /// Matches variableCode against DataExportName and keeps only group rows whose identity
            /// appears in CurrentVariableGroup, pairing the group row's GlobalId with the current
            /// row's GlobalId.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, VariableGroupCategory, string, VariableGroupGlobalIds>> GetUniversalVariableGroupGlobalIdQuery =
                (ctx, customerId, category, variableCode) =>
                                (from v in ctx.Variable
                                 join vg in ctx.VariableGroup on v.VariableGroupIdentity equals vg.VariableGroupIdentity
                                 join cvg in ctx.CurrentVariableGroup on (int?)vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                                 where vg.CategoryId == (int)category && vg.CustomerId == customerId && v.DataExportName == variableCode
                                 select new VariableGroupGlobalIds((Identity?)(Identity)vg.VariableGroupIdentity, category, vg.GlobalId, cvg.GlobalId)).FirstOrDefault();

            /// <summary>
            /// Casting the join key to int? lines it up with the nullable VariableGroupIdentity of
            /// CurrentVariableGroup, so only variables of current revisions are returned.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariable>>> GetUniversalSubjectVariablesQuery =
                (ctx, customerId) =>
                                from v in ctx.Variable
                                join vg in ctx.VariableGroup on v.VariableGroupIdentity equals vg.VariableGroupIdentity
                                join cvg in ctx.CurrentVariableGroup on (int?)vg.VariableGroupIdentity equals cvg.VariableGroupIdentity
                                where vg.CustomerId == customerId && vg.CategoryId == (int)VariableGroupCategory.Subject
                                orderby cvg.DisplayOrder, v.DisplayOrder
                                select (IVariable)new VariableImpl(vg.VariableGroupId, v.VariableId, (VariableGroupCategory)vg.CategoryId, v.Description,
                                    v.DataEntryPrompt, v.DataExportName, v.DisplayOrder, v.FieldSize, v.IsActive, v.IsExportable, false,
                                    v.MaxValue, v.MinValue, (RequiredType)v.RequiredTypeId, v.VariableName, VariableType.GetByInt(v.VariableTypeId));

            internal static readonly Expression<Func<VariableGroupDataContext, int, int?>> GetCurrentVariableGroupIdentityQuery =
                (ctx, variableGroupId) =>
                                (from cvg in ctx.CurrentVariableGroup
                                 where cvg.VariableGroupId == variableGroupId
                                 select cvg.VariableGroupIdentity).FirstOrDefault();

            /// <summary>
            /// Returns the ids of the revision's variables flagged SubjectSearchParameter;
            /// GetAllCurrentVariablesForVariableGroup uses them as its filter set.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<int>>> GetSubjectSearchVariableIdsQuery =
                (ctx, variableGroupIdentity) =>
                                from v in ctx.Variable
                                where v.VariableGroupIdentity == variableGroupIdentity && v.SubjectSearchParameter
                                select v.VariableId;

            internal static readonly Expression<Func<VariableGroupDataContext, int, VariableGroupCategory>> GetVariableGroupCategoryQuery =
                (ctx, variableId) =>
                                (from v in ctx.Variable
                                 join vg in ctx.VariableGroup on v.VariableGroupIdentity equals vg.VariableGroupIdentity
                                 where v.VariableId == variableId
                                 select (VariableGroupCategory)vg.CategoryId).FirstOrDefault();

            internal static readonly Expression<Func<VariableGroupDataContext, int, int?>> GetVariableTypeQuery =
                (ctx, variableId) =>
                                (from v in ctx.Variable
                                 where v.VariableId == variableId
                                 select (int?)v.VariableTypeId).FirstOrDefault();
        }
    }
}
