using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Variables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
    public static class VariableMissingValueDAO
    {
        /// <summary>
        /// Holds the customer, variable global id and value range that identify one missing value.
        /// </summary>
        internal struct GlobalIdParameters
        {
            public int CustomerId;
            public Guid VariableGlobalId;
            public double BeginValue;
            public double EndValue;

            public GlobalIdParameters(int customerId, Guid variableGlobalId, double beginValue, double endValue)
            {
                this.CustomerId = customerId;
                this.VariableGlobalId = variableGlobalId;
                this.BeginValue = beginValue;
                this.EndValue = endValue;
            }
        }

        /// <summary>
        /// Returns every current missing value in the project. ProjectId is not set on the results,
        /// unlike the missing values built in VariableDAO.
        /// </summary>
        public static List<IMissingValue> GetAllCurrentMissingValuesForProject(int projectId)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetAllProjectMissingValuesQuery, projectId).ToList();
            }
        }

        private static class LinqQuery
        {
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IMissingValue>>> GetAllProjectMissingValuesQuery =
                (ctx, projectId) =>
                    from vms in ctx.MissingValuesForProjectGet(projectId)
                    select new MissingValueImpl
                        {
                            VariableId = vms.VariableId,
                            MissingValueId = vms.MissingValueId,
                            MissingValueCode = vms.MissingValueCode,
                            BeginValue = vms.BeginValue,
                            EndValue = vms.EndValue,
                            GlobalId = vms.GlobalId,
                        };
        }
    }
}
