/*
 * Exposes variable group queries over VariableGroupManager as static Function objects, mostly by
 * passing method groups straight through. The one lambda shows the type argument order:
 * Function<int, VariableGroupDataTable> takes an int and returns the table. That lambda, behind
 * GetProjectVariableGroups, fixes the second argument to null and the category to Project. This
 * lets the three-argument query fit a loader that takes a single int.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class VariableGroupsDataLoaders
    {
        public static Function<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>
            GetLatestPublishedDataEntryVariableGroups =
                new Function<int, int, VariableGroupLinkDataSet.VariableGroupDataTable>(
                    VariableGroupManager.GetLatestPublishedDataEntryVariableGroups);
                    
        /// <summary>
        /// Calls the setup form of the subject variable group query, passing the int through
        /// unchanged.
        /// </summary>
        public static Function<int, VariableGroupLinkDataSet.VariableGroupDataTable> GetSubjectVariableGroups =
            new Function<int, VariableGroupLinkDataSet.VariableGroupDataTable>(VariableGroupManager.GetSubjectVariableGroupsForSetup);

        /// <summary>
        /// The customer's project variable groups, latest version in setup whether published or not.
        /// </summary>
        public static Function<int, VariableGroupLinkDataSet.VariableGroupDataTable> GetProjectVariableGroups =
            new Function<int, VariableGroupLinkDataSet.VariableGroupDataTable>(customerId => VariableGroupManager.SelectLatestVariableGroupsByCategory(customerId, null, Common.Core.Enums.VariableGroupCategory.Project));
            
        /// <summary>
        /// Identifies the group by an Identity value from Common.Core.DataTypes rather than a plain
        /// int, and wraps SelectWithChildData.
        /// </summary>
        public static Function<int, Identity, VariableGroup> GetVariableGroup =
            new Function<int, Identity, VariableGroup>(VariableGroupManager.SelectWithChildData);

        public static Function<int, List<VariableGroupRevision>> GetVariableGroupRevisions =
            new Function<int, List<VariableGroupRevision>>(VariableGroupManager.GetVariableGroupRevisions);
    }
}
