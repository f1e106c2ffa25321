using CymeVik.Business.Medications;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All medication group loaders for the presentation layer.
    /// </summary>
    public static class MedicationGroupDataLoaders
    {
        #region MedicationGroupList
        /// <summary>
        /// The medication group list function.
        /// </summary>
        public static Function<int, MedicationGroupDataSet.MedicationGroupDataTable> MedicationGroupList =
            new Function<int, MedicationGroupDataSet.MedicationGroupDataTable>(MedicationGroupManager.SelectListData);
        #endregion

        #region MedicationGroup
        /// <summary>
        /// The medication group function.
        /// </summary>
        public static Function<int, int, MedicationGroup> MedicationGroup =
            new Function<int, int, MedicationGroup>(MedicationGroupManager.SelectData);
        #endregion
    }
}
