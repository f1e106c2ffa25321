using CymeVik.Business.Medications;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All medication loaders for the presentation layer.
    /// </summary>
    public static class MedicationDataLoaders
    {
        #region MedicationList

        /// <summary>
        /// The medication list function.
        /// </summary>
        public static Function<int, bool, MedicationDataSet.MedicationDataTable> MedicationList =
            new Function<int, bool, MedicationDataSet.MedicationDataTable>(MedicationManager.SelectListData);
        #endregion

        #region MedicationClassList

        /// <summary>
        /// The medication class list function.
        /// </summary>
        public static Function<int, MedicationDataSet.MedicationClassDataTable> MedicationClassList =
            new Function<int, MedicationDataSet.MedicationClassDataTable>(MedicationClassManager.SelectListData);

        #endregion

        #region Medication

        /// <summary>
        /// The medication function.
        /// </summary>
        public static Function<int, int, Medication> Medication = new Function<int, int, Medication>(MedicationManager.SelectData);
        #endregion

        #region MedicationClass

        /// <summary>
        /// The medication class function.
        /// </summary>
        public static Function<int, int, MedicationClass> MedicationClass = new Function<int, int, MedicationClass>(MedicationClassManager.SelectData);
        #endregion

        #region ProjectMedicationList

        /// <summary>
        /// Project medication list function.
        /// </summary>
        public static Function<int, MedicationDataSet.MedicationDataTable> ProjectMedicationList =
            new Function<int, MedicationDataSet.MedicationDataTable>(ProjectMedicationManager.SelectListData);
        #endregion

        #region SubjectMedications

        /// <summary>
        /// Subject Medication list function.
        /// </summary>
        public static Function<int, List<SubjectMedicationDataSet.SubjectMedicationRow>> SubjectMedications =
            new Function<int, List<SubjectMedicationDataSet.SubjectMedicationRow>>(SubjectMedicationManager.SelectListData);
        #endregion
    }
}
