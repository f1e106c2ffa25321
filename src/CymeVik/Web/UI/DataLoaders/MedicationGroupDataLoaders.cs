/*
 * Exposes two medication group lookups over MedicationGroupManager as static Function objects: one
 * returns the list table from a single int, the other returns one MedicationGroup from two ints.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class MedicationGroupDataLoaders
    {
        public static Function<int, MedicationGroupDataSet.MedicationGroupDataTable> MedicationGroupList = new Function<int, MedicationGroupDataSet.MedicationGroupDataTable>(
            CymeVik.Business.MedicationsNS.MedicationGroupManager.SelectListData
        );

        public static Function<int, int, MedicationGroup> MedicationGroup = new Function<int, int, MedicationGroup>(
            CymeVik.Business.MedicationsNS.MedicationGroupManager.SelectData
        );
    }
}
