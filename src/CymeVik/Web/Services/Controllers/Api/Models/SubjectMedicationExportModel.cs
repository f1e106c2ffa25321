/*
 * Defines the shape of a subject medication export. Administration routes, medication classes,
 * medications and subjects are given as separate lists, each item carrying an int Id. Subject
 * medication records refer to them by SubjectId, MedicationId and an optional
 * AdministrationRouteId. MedicationModel holds a list of integers in MedicationClasses. There is
 * no logic here; every member is set by whoever fills the model. Its SubjectModel is its own
 * nested class and carries only Id and ReferenceId.
 */
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class SubjectMedicationExportModel
    {
        #region Properties

        public IEnumerable<AdministrationRouteModel> AdministrationRoutes { get; set; }
        public IEnumerable<MedicationClassModel> MedicationClasses { get; set; }
        public IEnumerable<MedicationModel> Medications { get; set; }
        public IEnumerable<SubjectModel> Subjects { get; set; }
        public IEnumerable<SubjectMedicationModel> SubjectMedications { get; set; }

        #endregion

        #region Inner Classes

        public class AdministrationRouteModel
        {
            #region Fields

            public int Id;
            public string Name;

            #endregion
        }

        public class MedicationClassModel
        {
            #region Fields

            public int Id;
            public string Name;

            #endregion
        }

        public class MedicationModel
        {
            #region Fields

            public int Id;
            public string Description;
            public string Code;
            public string GenericName;
            public string TradeName;
            public string UnitOfMeasure;
            public IEnumerable<int> MedicationClasses;

            #endregion
        }

        public class SubjectModel
        {
            #region Fields

            public int Id;
            public string ReferenceId;

            #endregion
        }

        /// <summary>
        /// Dates are plain strings with no format fixed here, and AdministrationRouteId may be
        /// null.
        /// </summary>
        public class SubjectMedicationModel
        {
            #region Fields

            public int SubjectId;
            public int MedicationId;
            public string BeginDate;
            public string EndDate;
            public double Dose;
            public double TimesPerDay;
            public int? AdministrationRouteId;
            public string Indication;
            public string Note;

            #endregion
        }

        #endregion
    }
}
