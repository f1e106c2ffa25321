/*
 * Reads a customer's universal-subject variables, and the projects that use a given variable, by
 * running stored LINQ expressions through CompiledQueryExecutor on a variable-group data context.
 * GetUniversalSubjectVariables opens one SqlConnection and runs the variable query on a context
 * built over it. It disposes the context, then, only when includeWhereUsed is set, calls a stored
 * procedure on the same open connection for per-variable has-data flags and merges them into the
 * variables. The where-used lookup gets its context without passing a connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Entities;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Business.Projects;
using System.Data.Common;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using System.Linq.Expressions;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Entities.Core;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
    public static class VariableDAO
    {
        public static List<IVariable> GetUniversalSubjectVariables(int customerId, int projectId, bool includeWhereUsed)
        {
            List<IVariable> variables;
            // The connection outlives the data context below, so the has-data procedure can still
            // use it after the context is disposed; it closes when this block ends.
            using (SqlConnection connection = SqlConnectionFactory.Instance.Connection)
            {
                connection.Open();

                var db = VariableGroupDAO.GetVariableGroupDataContextForSelect(connection);
                using(db)
                {
                    // ToList runs the query now, while db is alive; a deferred query enumerated
                    // after the context is disposed would fail.
                    variables = CompiledQueryExecutor.Execute(db, Query.GetUniversalSubjectVariablesQuery, customerId).ToList();
                }

                // When false, the variables are returned exactly as the query built them.
                if (includeWhereUsed)
                {
                    List<HasDataMappingElement> usingEntities = GetUniversalSubjectVariableHasData(connection, projectId);
                    // Cast throws InvalidCastException if any element does not implement
                    // ICodedEntity; the new list holds the same objects as variables, so the
                    // returned list shows whatever AddHasData sets on them.
                    EntityUtils.AddHasData(variables.Cast<ICodedEntity>().ToList(), usingEntities);
                }
            }

            return variables;
        }


        public static List<UsingEntityWithParent> GetUniversalSubjectVariableWhereUsed(int variableId)
        {
            using (var db = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                // ToList is inside the using block so the rows are read before the context is
                // disposed.
                return CompiledQueryExecutor.Execute(db, Query.GetUniversalSubjectVariableWhereUsedQuery, variableId).ToList();
            }
        }


        private static List<HasDataMappingElement> GetUniversalSubjectVariableHasData(SqlConnection connection, int projectId)
        {
            // The caller must pass a connection that is already open, since ExecuteReader is
            // called without opening it.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectVariableInProjectHasDataSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Connection = connection;

            List<HasDataMappingElement> selectedVariables = new List<HasDataMappingElement>();
            using (SqlDataReader reader = command.ExecuteReader())
            {
                // Each row adds one element, so a project with no matching rows yields an empty
                // list.
                while (reader.Read())
                {
                    int variableid = SqlUtil.ReadIntValue(reader, "VariableId");
                    // The HasData column is a tinyint that is turned into a bool.
                    bool hasData = SqlUtil.ReadTinyIntAsBool(reader, "HasData");
                    HasDataMappingElement mappingElement = new HasDataMappingElement(variableid, hasData);
                    selectedVariables.Add(mappingElement);
                }
            }
            return selectedVariables;
        }

        private static class Query
        {
            /// <summary>
            /// Joins variables to their groups by identity and keeps only the customer's groups of
            /// the universal-subject category; the group's CategoryId is cast back to the enum for
            /// each result.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IVariable>>> GetUniversalSubjectVariablesQuery = (db, customerId) => from v in db.Variable
                                                                                                                                                                join vg in db.VariableGroup
                                                                                                                                                                on v.VariableGroupIdentity equals vg.VariableGroupIdentity
                                                                                                                                                                where vg.CustomerId == customerId && vg.CategoryId == (int)VariableGroupCategory.UniversalSubject
                                                                                                                                                                select new VariableImpl(vg.VariableGroupId, v.VariableId, v.VariableName, v.Description, v.DataEntryPrompt,
                                                                                                                                                                                                        v.DataExportName, v.DisplayOrder, VariableType.GetByInt(v.VariableTypeId),
                                                                                                                                                                                                        (VariableGroupCategory)vg.CategoryId, v.IsActive, v.IsExportable, false);

            /// <summary>
            /// Yields one entry per SubjectVariableInProject row for the variable, so a project
            /// linked twice appears twice; only the project id and name come from the data.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<UsingEntityWithParent>>>
                GetUniversalSubjectVariableWhereUsedQuery = (db, variableId) => from svip in db.SubjectVariableInProject
                                                                                join p in db.Project
                                                                                on svip.ProjectId equals p.ProjectId
                                                                                where svip.VariableId == variableId
                                                                                select new UsingEntityWithParent(-1, "", 0, p.ProjectId, p.ProjectName, EntityType.Project);
        }
    }
}
