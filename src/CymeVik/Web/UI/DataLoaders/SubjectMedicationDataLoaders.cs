using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All subject medication loaders for the presentation layer.
    /// </summary>
    public static class SubjectMedicationDataLoaders
    {

        #region SubjectMedication

        /// <summary>
        /// The subject medication function.
        /// </summary>
        public static Function<int, int, SubjectMedication> SubjectMedication =
            new Function<int, int, SubjectMedication>(SubjectMedicationManager.SelectData);
        #endregion
    }
}
