/*
 * Moves a subject's medication between the API and the SubjectMedication business object in both
 * directions. The constructor copies every stored value out, including the drug names, the unit
 * and the last update date. Both ToBusinessObject methods build a SubjectMedication for the
 * current principal's user and the model's SubjectId. Both then go through SetValues, so a new row
 * and an updated row receive the same set of editable fields.
 */
using System;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// A medication a subject takes: which one, how much, how often and over what dates.
    /// </summary>
    public class SubjectMedicationModel
    {
        /// <summary>
        /// Id is never read back from a body: the update path takes the id as a parameter, and the
        /// create path ignores it.
        /// </summary>
        public int Id { get; set; }
        public int SubjectId { get; set; }
        public int MedicationId { get; set; }
        /// <summary>
        /// GenericName, TradeName, UnitOfMeasure and LastUpdateDate are output only, because
        /// SetValues does not write them back, so values sent in a body are ignored.
        /// </summary>
        public string GenericName { get; set; }
        public string TradeName { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public double Dose { get; set; }
        public string UnitOfMeasure { get; set; }
        public double TimesPerDay { get; set; }
        public int? AdministrationRouteId { get; set; }
        public string Indication { get; set; }
        public string Note { get; set; }
        public DateTime? LastUpdateDate { get; set; }

        public SubjectMedicationModel() { }

        public SubjectMedicationModel(SubjectMedication medication)
        {
            Id = medication.SubjectMedicationId;
            SubjectId = medication.SubjectId;
            MedicationId = medication.MedicationId;
            GenericName = medication.GenericName;
            TradeName = medication.TradeName;
            BeginDate = medication.BeginDate;
            EndDate = medication.EndDate;
            Dose = medication.Dose;
            UnitOfMeasure = medication.UnitOfMeasure;
            TimesPerDay = medication.TimesPerDay;
            AdministrationRouteId = medication.AdministrationRouteId;
            Indication = medication.Indication;
            Note = medication.Note;
            LastUpdateDate = medication.LastUpdateDate;
        }

        /// <summary>
        /// A new medication of the subject.
        /// </summary>
        public SubjectMedication ToBusinessObject()
        {
            // The acting user id is read from CymeVikPrincipal.Current, not from the model.
            var medication = new SubjectMedication(CymeVikPrincipal.Current.UserId, SubjectId);
            SetValues(medication);
            return medication;
        }

        /// <summary>
        /// A change to the stored medication with this id: the row is marked stored before the
        /// values are set, so saving updates it.
        /// </summary>
        public SubjectMedication ToBusinessObject(int subjectMedicationId)
        {
            var medication = new SubjectMedication(CymeVikPrincipal.Current.UserId, SubjectId);
            medication.SubjectMedicationId = subjectMedicationId;
            // AcceptChanges after setting the id makes the data set treat the row as existing and
            // unchanged. The values SetValues writes next then count as modifications, so saving
            // updates the row instead of inserting it. Calling AcceptChanges after SetValues would
            // mark those edits as accepted too, and nothing would be saved.
            medication.DataSet.AcceptChanges();
            SetValues(medication);
            return medication;
        }

        /// <summary>
        /// Copies only the editable fields. Both ToBusinessObject paths share it, so new and
        /// updated rows always carry the same set.
        /// </summary>
        private void SetValues(SubjectMedication medication)
        {
            medication.MedicationId = MedicationId;
            medication.BeginDate = BeginDate;
            medication.EndDate = EndDate;
            medication.Dose = Dose;
            medication.TimesPerDay = TimesPerDay;
            medication.AdministrationRouteId = AdministrationRouteId;
            medication.Indication = Indication;
            medication.Note = Note;
        }
    }
}
