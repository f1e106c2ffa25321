/*
 * Reads the pick-list elements of variables in current variable group revisions, either as one
 * flat list for a whole project or grouped by VariableId for a single variable group. Both paths
 * order elements by VariableId and then DisplayOrder, and the grouping step depends on that order.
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
    public static class VariablePickListElementDAO
    {
        /// <summary>
        /// Builds its query inline rather than from LinqQuery; Contains on the identity list
        /// becomes an IN filter in SQL, and a project with no current groups returns an empty list.
        /// </summary>
        public static List<IPickListElement> GetAllCurrentPickListsForProject(int projectId)
        {
            List<int> variableGroupIdentities = VariableGroupDAO.GetAllCurrentVariableGroupsForProject(projectId)
                .Select(vg => (int)vg.VariableGroupIdentity).ToList();
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                return (from v in context.Variable
                        join vpl in context.VariablePickListElement on v.VariableIdentity equals vpl.VariableIdentity
                        where variableGroupIdentities.Contains(v.VariableGroupIdentity)
                        orderby v.VariableId, vpl.DisplayOrder
                        select (IPickListElement)new PickListElementImpl(v.VariableId, vpl.DisplayOrder, vpl.VariablePickListElementValue,
                            vpl.DisplayName, vpl.DataEntryOverride, vpl.IsMissingValue)).ToList();
            }
        }

        /// <summary>
        /// The caller owns and disposes the data context, so the query has to be enumerated while
        /// the context is open, which the conversion does at once.
        /// </summary>
        public static IDictionary<int, List<IPickListElement>> GetAllCurrentPickListsForVariableGroup(VariableGroupDataContext context, int variableGroupId)
        {
            return ConvertPickListCollectionToDictionary(CompiledQueryExecutor.Execute(context, LinqQuery.GetCurrentPickListsForVariableGroupQuery, variableGroupId));
        }

        /// <summary>
        /// Splits a sequence already sorted by VariableId into consecutive runs, one list per
        /// variable. For example, elements with ids 5, 5, 7 give {5: [first, second], 7: [third]}.
        /// If an id came back after a different id, Dictionary.Add would throw ArgumentException,
        /// so this input order is required.
        /// </summary>
        private static IDictionary<int, List<IPickListElement>> ConvertPickListCollectionToDictionary(IQueryable<IPickListElement> pickLists)
        {
            Dictionary<int, List<IPickListElement>> pickListsByVariable = new Dictionary<int, List<IPickListElement>>();

            int variableId = Int32.MinValue;
            List<IPickListElement> thesePickLists = null;

            foreach (IPickListElement pickList in pickLists)
            {
                // The null check starts the first run even when the first element's id equals the
                // Int32.MinValue starting value.
                if (pickList.VariableId != variableId || thesePickLists == null)
                {
                    variableId = pickList.VariableId;
                    thesePickLists = new List<IPickListElement>();
                    pickListsByVariable.Add(pickList.VariableId, thesePickLists);
                }

                thesePickLists.Add(pickList);
            }

            return pickListsByVariable;
        }

        private static class LinqQuery
        {
            /// <summary>
            /// The ordering by VariableId and then DisplayOrder is what
            /// ConvertPickListCollectionToDictionary needs, because it groups only runs of the same
            /// id that sit next to each other.
            /// </summary>
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IPickListElement>>> GetCurrentPickListsForVariableGroupQuery =
                (ctx, variableGroupId) =>
                    from cvg in ctx.CurrentVariableGroup
                    join v in ctx.Variable on cvg.VariableGroupIdentity equals (int?)v.VariableGroupIdentity
                    join vgp in ctx.VariablePickListElement on v.VariableIdentity equals vgp.VariableIdentity
                    where cvg.VariableGroupId == variableGroupId
                    orderby v.VariableId, vgp.DisplayOrder
                    select (IPickListElement)new PickListElementImpl(v.VariableId, vgp.DisplayOrder, vgp.VariablePickListElementValue,
                        vgp.DisplayName, vgp.DataEntryOverride, vgp.IsMissingValue);
        }
    }
}
