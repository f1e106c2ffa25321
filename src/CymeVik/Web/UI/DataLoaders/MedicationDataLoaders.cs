/*
 * Exposes medication lookups as static Function objects, each wrapping one business-layer method.
 * The type arguments list the wrapped method's parameters first and its result last. Each field is
 * created once, when the class is first used, and is then shared by every caller.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class MedicationDataLoaders
    {
        public static Function<int, bool, MedicationDataSet.MedicationDataTable> MedicationList = new Function<int, bool, MedicationDataSet.MedicationDataTable>(
            MedicationManager.SelectListData
        );

        public static Function<int, MedicationDataSet.MedicationClassDataTable> MedicationClassList = new Function<int,
            MedicationDataSet.MedicationClassDataTable>(
            MedicationClassManager.SelectListData
        );

        /// <summary>
        /// The field has the same name as the Medication type; in type positions such as these type
        /// arguments, C# still resolves the name to the type.
        /// </summary>
        public static Function<int, int, Medication> Medication = new Function<int, int, Medication>(
            MedicationManager.SelectData
        );

        public static Function<int, int, MedicationClass> MedicationClass = new Function<int, int, MedicationClass>(
            MedicationClassManager.SelectData
        );

        public static Function<int, MedicationDataSet.MedicationDataTable> ProjectMedicationList = new Function<int, MedicationDataSet.MedicationDataTable>(
            ProjectMedicationManager.SelectListData
        );

        /// <summary>
        /// Unlike the other loaders here, this one returns a list of rows rather than a data table;
        /// its manager is named relative to the CymeVik namespace.
        /// </summary>
        public static Function<int, System.Collections.Generic.List<SubjectMedicationDataSet.SubjectMedicationRow>> SubjectMedications =
            new Function<int, System.Collections.Generic.List<SubjectMedicationDataSet.SubjectMedicationRow>>(Business.SubjectsNS.SubjectMedicationManager.SelectListData);
    }
}
