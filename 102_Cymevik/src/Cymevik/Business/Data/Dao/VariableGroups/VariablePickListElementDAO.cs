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
        public static List<IPickListElement> GetAllCurrentPickListsForProject(int projectId)
        {
            using (VariableGroupDataContext context = VariableGroupDAO.GetVariableGroupDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetAllProjectPickListsQuery, projectId).ToList();
            }
        }

        /// <summary>
        /// Groups the group's pick-list elements by variable id, keeping their display order. The
        /// context is owned and disposed by the caller.
        /// </summary>
        public static IDictionary<int, List<IPickListElement>> GetAllCurrentPickListsForVariableGroup(VariableGroupDataContext context, int variableGroupId)
        {
            return ConvertPickListCollectionToDictionary(CompiledQueryExecutor.Execute(context, LinqQuery.GetCurrentPickListsForVariableGroupQuery, variableGroupId));
        }

        /// <summary>
        /// This grouping relies on the rows being sorted by VariableId, as the group query does. If
        /// a variable id comes back after another id, Dictionary.Add throws ArgumentException. An
        /// empty input gives an empty dictionary.
        /// </summary>
        private static IDictionary<int, List<IPickListElement>> ConvertPickListCollectionToDictionary(IQueryable<IPickListElement> pickLists)
        {
            Dictionary<int, List<IPickListElement>> pickListsByVariable = new Dictionary<int, List<IPickListElement>>();

            // Int32.MinValue is only the "no current variable" start value. The null check on the
            // list also makes the first row open a new group.
            int variableId = Int32.MinValue;
            List<IPickListElement> thesePickLists = null;

            foreach (IPickListElement pickList in pickLists)
            {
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
            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IPickListElement>>> GetAllProjectPickListsQuery =
                (ctx, projectId) =>
                    from vpl in ctx.PickListsForProjectGet(projectId)
                    select new PickListElementImpl
                    {
                        VariableId = vpl.VariableId,
                        PickListElementText = vpl.PickListText,
                    };

            internal static readonly Expression<Func<VariableGroupDataContext, int, IQueryable<IPickListElement>>> GetCurrentPickListsForVariableGroupQuery =
                (ctx, variableGroupId) =>
                    from vgp in ctx.PickListsForVariableGroupGet(null, variableGroupId)
                    orderby vgp.VariableId, vgp.DisplayOrder
                    select new PickListElementImpl
                    {
                        VariableId = vgp.VariableId,
                        PickListElementText = vgp.Text,
                    };
        }
    }
}
