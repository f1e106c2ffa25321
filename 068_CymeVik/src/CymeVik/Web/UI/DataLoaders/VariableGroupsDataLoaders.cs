/*
 * Exposes five VariableGroupManager methods as public static, reassignable Function delegate
 * fields. Three return variable group data tables, one returns a single VariableGroup looked up by
 * an int and an Identity, and one returns a revision list.
 */
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class VariableGroupsDataLoaders
    {
        public static Function<int, VariableGroupLinkDataSet.VariableGroupDataTable> GetProjectVariableGroups = VariableGroupManager.GetProjectVariableGroupsForSetup;
        /// <summary>
        /// This is the only table loader that takes two ints; the other two table loaders take one.
        /// </summary>
        public static Function<int, int, VariableGroupLinkDataSet.VariableGroupDataTable> GetLatestPublishedIntervalVariableGroups = VariableGroupManager.GetCurrentPublishedIntervalVariableGroups;
        public static Function<int, VariableGroupLinkDataSet.VariableGroupDataTable> GetSubjectVariableGroups = VariableGroupManager.GetSubjectVariableGroupsForSetup;
        public static Function<int, Identity, VariableGroup> GetVariableGroup = VariableGroupManager.SelectWithChildData;

        public static Function<int, List<VariableGroupRevision>> GetVariableGroupRevisions = VariableGroupManager.GetVariableGroupRevisions;
    }
}
