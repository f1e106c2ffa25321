/*
 * Flattens one typed SubjectMedicationDataSet row into a medication list entry and turns the row's
 * database nulls into C# nulls. Unlike SubjectMedicationModel, it carries no drug names, unit or
 * update date.
 */
using System;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// A row of a subject's medication list.
    /// </summary>
    public class SubjectMedicationSummaryModel
    {
        public int Id { get; set; }
        public int SubjectId { get; set; }
        public int MedicationId { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public double Dose { get; set; }
        public double TimesPerDay { get; set; }
        public int? AdministrationRouteId { get; set; }
        public string Indication { get; set; }
        public string Note { get; set; }

        public SubjectMedicationSummaryModel() { }

        public SubjectMedicationSummaryModel(SubjectMedicationDataSet.SubjectMedicationRow row)
        {
            // Id, SubjectId, MedicationId, BeginDate, Dose and TimesPerDay are read without a null
            // check, so the row must hold values in those columns.
            Id = row.SubjectMedicationId;
            SubjectId = row.SubjectId;
            MedicationId = row.MedicationId;
            BeginDate = row.BeginDate;
            // A typed data set row throws when a null column's property is read, so each nullable
            // column is checked with its Is...Null method first. The cast gives the conditional
            // expression a nullable type.
            EndDate = row.IsEndDateNull() ? (DateTime?)null : row.EndDate;
            Dose = row.Dose;
            TimesPerDay = row.TimesPerDay;
            AdministrationRouteId = row.IsAdministrationRouteIdNull() ? (int?)null : row.AdministrationRouteId;
            Indication = row.IsIndicationNull() ? null : row.Indication;
            Note = row.IsNoteNull() ? null : row.Note;
        }
    }
}
