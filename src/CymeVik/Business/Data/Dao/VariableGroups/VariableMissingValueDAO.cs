/*
 * Reads the missing values defined on the variables of a project's current variable groups. Group
 * identities come from VariableGroupDAO first, then a separate select context joins variables to
 * their missing-value rows.
 */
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
        /// Returns every missing value of the project's current variable groups, keyed by variable id.
        /// </summary>
        public static List<IMissingValue> GetAllCurrentMissingValuesForProject(int projectId)
        {
            // ToList turns the groups into plain ints for the Contains filter below; with no
            // current groups, nothing matches and the result is empty.
            List<int> variableGroupIdentities = VariableGroupDAO.GetAllCurrentVariableGroupsForProject(projectId)
                .Select(vg => (int)vg.VariableGroupIdentity).ToList();
            // The context is disposed when this block ends, so the query must be materialized with
            // ToList inside it.
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                // The inner join drops variables without missing-value rows, and the ordering
                // keeps each variable's rows together in display order.
                return (from v in context.Variable
                        join vms in context.VariableMissingValue on v.VariableIdentity equals vms.VariableIdentity
                        where variableGroupIdentities.Contains(v.VariableGroupIdentity)
                        orderby v.VariableId, vms.DisplayOrder
                        select (IMissingValue)new MissingValueImpl(v.VariableId, vms.DisplayName, vms.MissingValueBegin, vms.MissingValueEnd)).ToList();
            }
        }
    }
}
