using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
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
    /// <summary>
    /// Static data-access helpers for variables. Each public method opens its own data context and
    /// disposes it before returning, so results are materialized with ToList before the context
    /// closes.
    /// </summary>
    public static class VariableDAO
    {
        /// <summary>
        /// Returns the special variables for one customer and project, each with its mapped
        /// destination variables. The caller's SqlContext is passed through so the read can share
        /// its connection.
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
        /// Finds the global ids of the variable group and group variable that match the customer,
        /// category and variable code. If nothing matches, both ids come back as Guid.Empty rather
        /// than null.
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
        /// Returns every current variable in the project with its missing-value codes filled in.
        /// Pick lists are not loaded here.
        /// </summary>
        public static List<IVariableExt> GetAllCurrentVariablesForProject(int projectId)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetAllProjectVariablesQuery, projectId).ToList();
            }
        }

        /// <summary>
        /// Returns the current variables of one variable group in the project. Pick lists are
        /// attached only when includePickLists is true, and only to categorical variables. They are
        /// read on the same context before it is disposed.
        /// </summary>
        public static List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId, bool includePickLists, bool subjectSearchOnly)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                List<IVariableExt> variables = CompiledQueryExecutor.Execute(context, LinqQuery.GetAllCurrentForVariableGroupQuery, projectId, variableGroupId, subjectSearchOnly).ToList();

                if (includePickLists)
                {
                    IDictionary<int, List<IPickListElement>> pickLists = VariablePickListElementDAO.GetAllCurrentPickListsForVariableGroup(context, variableGroupId);
                    AddPickListsToVariables(pickLists, variables);
                }

                return variables;
            }
        }

        /// <summary>
        /// Returns the category of the first group variable row for the variable, or the enum's
        /// default value when there is none.
        /// </summary>
        public static VariableGroupCategory GetVariableGroupCategory(int variableId, SqlContext dataContext)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect(dataContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetVariableGroupCategoryQuery, variableId);
            }
        }

        /// <summary>
        /// Returns the type of the variable, or the default VariableType when no row matches.
        /// </summary>
        public static VariableType GetVariableType(int variableId, SqlContext dataContext)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect(dataContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetVariableTypeQuery, variableId);
            }
        }

        /// <summary>
        /// Returns the customer's universal subject variables. With includeWhereUsed, each one is
        /// also marked with whether it holds data in the project. Both reads run on the same
        /// SqlContext.
        /// </summary>
        public static List<IVariable> GetUniversalSubjectVariables(int customerId, int projectId, bool includeWhereUsed)
        {
            List<IVariable> subjectVariables;

            using (SqlContext context = new SqlContext(isolationLevel: null))
            {
                // The LINQ context is disposed as soon as the list is built, but the outer
                // SqlContext stays open so the has-data command below can reuse its connection.
                using (VariableGroupDataContext vgdc = VariableGroupDAO.GetVariableGroupDataContextForSelect(context))
                {
                    subjectVariables = CompiledQueryExecutor.Execute(vgdc, LinqQuery.GetUniversalSubjectVariablesQuery, customerId).ToList();
                }

                if (includeWhereUsed)
                {
                    List<HasDataMappingElement> hasDataList = GetUniversalSubjectVariableHasData(context, projectId);
                    // Rows are matched to variables through IReferenceableEntity, so the Cast
                    // fails if a returned variable does not implement it.
                    EntityUtils.AddHasData(subjectVariables.Cast<IReferenceableEntity>().ToList(), hasDataList);
                }
            }
            return subjectVariables;
        }

        /// <summary>
        /// Lists the entities that use the given universal subject variable, each with its parent.
        /// Returns an empty list when nothing uses it.
        /// </summary>
        public static IList<UsingEntityWithParent> GetUniversalSubjectVariableWhereUsed(int variableId)
        {
            // set up return value
            IList<UsingEntityWithParent> usingEntityWithParentList = new List<UsingEntityWithParent>();

            // get command and connection
            SqlCommand command = CreateSqlCommand("dbo.VariableWhereUsedForUniversalSubjectVariableSelect");

            // parameters
            command.Parameters.Add(CreateIntParam("VariableId", variableId));
            // The entity type ids (53 and 54) are passed to the stored procedure as they stand,
            // and must match the ids it expects.
            command.Parameters.Add(CreateIntParam("SubjectVariableInProjectEntityTypeId", 53));
            command.Parameters.Add(CreateIntParam("SubjectVariableValueEntityTypeId", 54));

            using (SqlContext context = new SqlContext())
            {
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

        private static void AddPickListsToVariables(IDictionary<int, List<IPickListElement>> pickLists, List<IVariableExt> variables)
        {
            // The foreach casts each item to VariableExtImpl, so any other IVariableExt
            // implementation in the list throws InvalidCastException.
            foreach (VariableExtImpl variable in variables)
            {
                List<IPickListElement> thesePickLists;
                // A non-categorical variable keeps its existing PickListElements even when the
                // dictionary has an entry for it. A categorical variable with no entry is left
                // unchanged as well.
                if (variable.VariableType.IsCategorical() && pickLists.TryGetValue(variable.VariableId, out thesePickLists))
                {
                    variable.PickListElements = thesePickLists;
                }
            }
        }

        /// <summary>
        /// Reads one has-data flag per variable id for the project. The command uses the caller's
        /// open connection and does not close it.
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
        /// Query expressions that CompiledQueryExecutor runs against a VariableGroupDataContext.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<VariableGroupDataContext, int, int, IQueryable<SpecialVariable>>> GetSpecialVariablesQuery =
                (ctx, customerId, projectId) =>
                                from special in ctx.SpecialVariablesInProjectGet(customerId, projectId)
                                select new SpecialVariable
                                {
                                    VariableTypeId = special.VariableType,
                                    IsHidden = (bool)special.IsHidden,
                                    VariableId = special.VariableId,
                                    IsActive = (bool)special.IsActive,
                                    GlobalId = special.GlobalId,
                                    VariableCode = special.VariableCode,
                                    MappedVariables = ctx.VariablesMappedGet(null, special.VariableId)
                                        .Select(map => new VariableMapping
                                        {
                                            VariableId = (int)map.DestinationVariableId,
                                            VariableCode = map.DestinationVariableCode,
                                            DestinationVariableGlobalId = (Guid)map.DestinationVariableGlobalId,
                                            RealValueMap = (bool)map.RealValueMap,
                                            TextValueMap = (bool)map.TextValueMap,
                                            TimestampMap = (bool)map.TimestampMap,
                                            TimeOffsetMap = (bool)map.TimeOffsetMap,
                                        }).ToList()
                                };

            internal static readonly Expression<Func<VariableGroupDataContext, int, VariableGroupCategory, string, VariableGroupGlobalIds>> GetUniversalVariableGroupGlobalIdQuery =
                (ctx, customerId, category, variableCode) =>
                                (from vgv in ctx.VariableGroupVariables
                                 join vg in ctx.VariableGroups on vgv.VariableGroupId equals vg.VariableGroupId
                                 where vgv.VariableGroupCategoryCode == (int)category && vg.CustomerId == customerId && vgv.VariableCode == variableCode
                                 select new VariableGroupGlobalIds
                                     {
                                        VariableGroupGlobalId = vg.GlobalId,
                                        VariableGroupVariableGlobalId = vgv.GlobalId,
                                     }).DefaultIfEmpty(new VariableGroupGlobalIds { VariableGroupVariableGlobalId = new Guid(), VariableGroupGlobalId = new Guid() }).First();

            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariable>>> GetUniversalSubjectVariablesQuery =
                (ctx, customerId) =>
                                from vr in ctx.VariablesForUniversalSubjectGet(customerId)
                                select new VariableImpl
                                    {
                                        VariableId = vr.VariableId,
                                        VariableName = vr.DefinitionName,
                                        GlobalId = vr.GlobalId,
                                        VariableType = vr.VariableType.ToVariableType(),
                                        IsActive = vr.IsActive,
                                        IsHidden = vr.IsHidden,
                                        UnitsName = vr.UnitName,
                                        VariableCode = vr.VariableCode,
                                        InstructionalText = vr.InstructionalText,
                                        TimeOffset = vr.TimeOffset,
                                        IsSaved = vr.IsSaved,
                                        IsPersistant = vr.IsPersistant,
                                    };

            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariableExt>>> GetAllProjectVariablesQuery =
                (ctx, projectId) =>
                                from vr in ctx.VariablesForProjectGet(projectId)
                                select new VariableExtImpl
                                    {
                                        VariableId = vr.VariableId,
                                        VariableName = vr.DefinitionName,
                                        GlobalId = vr.GlobalId,
                                        VariableType = vr.VariableType.ToVariableType(),
                                        IsActive = vr.IsActive,
                                        IsHidden = vr.IsHidden,
                                        UnitsName = vr.UnitName,
                                        VariableCode = vr.VariableCode,
                                        InstructionalText = vr.InstructionalText,
                                        TimeOffset = vr.TimeOffset,
                                        IsSaved = vr.IsSaved,
                                        IsPersistant = vr.IsPersistant,
                                        MissingValues = ctx.MissingValuesForVariableGet(projectId, vr.VariableId).ToList()
                                                .Select(mv => (IMissingValue)new MissingValueImpl
                                                {
                                                    ProjectId = projectId,
                                                    VariableId = vr.VariableId,
                                                    MissingValueId = mv.MissingValueId,
                                                    MissingValueCode = mv.MissingValueCode,
                                                    BeginValue = mv.BeginValue,
                                                    EndValue = mv.EndValue,
                                                    GlobalId = mv.GlobalId,
                                                }).ToList()
                                    };

            internal static readonly Expression<Func<VariableGroupDataContext, int, int, bool, IQueryable<IVariableExt>>> GetAllCurrentForVariableGroupQuery =
                (ctx, projectId, variableGroupId, subjectSearchOnly) =>
                                from vr in ctx.VariablesForGroupGetNew(projectId, variableGroupId, subjectSearchOnly)
                                join vi in ctx.VariableInformations on vr.VariableId equals vi.VariableId
                                select new VariableExtImpl
                                    {
                                        VariableId = vr.VariableId,
                                        VariableName = vr.DefinitionName,
                                        GlobalId = vr.GlobalId,
                                        VariableType = vr.VariableType.ToVariableType(),
                                        IsActive = vr.IsActive,
                                        IsHidden = vr.IsHidden,
                                        UnitsName = vr.UnitName,
                                        VariableCode = vr.VariableCode,
                                        InstructionalText = vr.InstructionalText,
                                        TimeOffset = vr.TimeOffset,
                                        IsSaved = vr.IsSaved,
                                        IsPersistant = vr.IsPersistant,
                                        DisplayOrder = vr.DisplayOrder,
                                        UnitsConversionFactor = vi.UnitsConversionFactor,
                                        UnitsOffset = vi.UnitsOffset,
                                        BaseMetricUnitsName = vi.BaseMetricUnitsName,
                                        BaseImperialUnitsName = vi.BaseImperialUnitsName,
                                        UnitsConvertOffsetAfterFactor = vi.UnitsConvertOffsetAfterFactor,
                                        MissingValues = ctx.MissingValuesForVariableGet(projectId, vr.VariableId).ToList()
                                                .Select(mv => (IMissingValue)new MissingValueImpl
                                                {
                                                    ProjectId = projectId,
                                                    VariableId = vr.VariableId,
                                                    MissingValueId = mv.MissingValueId,
                                                    MissingValueCode = mv.MissingValueCode,
                                                    BeginValue = mv.BeginValue,
                                                    EndValue = mv.EndValue,
                                                    GlobalId = mv.GlobalId,
                                                }).ToList()
                                    };

            internal static readonly Expression<Func<VariableGroupDataContext, int, VariableGroupCategory>> GetVariableGroupCategoryQuery =
                (ctx, variableId) =>
                                (from vgv in ctx.VariableGroupVariables
                                 where vgv.VariableId == variableId
                                 select (VariableGroupCategory)vgv.VariableGroupCategoryCode).FirstOrDefault();

            internal static readonly Expression<Func<VariableGroupDataContext, int, VariableType>> GetVariableTypeQuery =
                (ctx, variableId) =>
                                (from v in ctx.Variables
                                 where v.VariableId == variableId
                                 select v.VariableTypeCode.ToVariableType()).FirstOrDefault();
        }
    }
}
