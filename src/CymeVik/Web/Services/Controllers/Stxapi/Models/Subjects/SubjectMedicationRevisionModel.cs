/*
 * Presents one audit entry from a subject medication's history as a flat object. It holds the
 * action (date, index, kind, acting user and change reason), then an Old and New pair for each
 * editable medication field. The constructor copies every value from SubjectMedicationRevision one
 * to one, with no conversion or filtering. It applies no rule of its own about which pairs differ,
 * so a client must compare Old and New itself to see what changed.
 */
using System;
using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// One change to a subject's medication: who made it, when, why, and the old and new values.
    /// </summary>
    public class SubjectMedicationRevisionModel
    {
        public DateTime ActionDate { get; set; }
        /// <summary>
        /// ActionIndex and ActionTaken are passed through unchanged, and this model gives them no
        /// meaning of its own.
        /// </summary>
        public int ActionIndex { get; set; }
        public string ActionTaken { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public int SubjectMedicationId { get; set; }
        public int SubjectId { get; set; }
        public string ChangeReason { get; set; }
        /// <summary>
        /// From here on each field comes as an Old and New pair. Both sides are nullable and are
        /// copied as the revision holds them, so a null on either side reaches the output as null.
        /// </summary>
        public int? OldMedicationId { get; set; }
        public int? NewMedicationId { get; set; }
        public DateTime? OldBeginDate { get; set; }
        public DateTime? NewBeginDate { get; set; }
        public DateTime? OldEndDate { get; set; }
        public DateTime? NewEndDate { get; set; }
        /// <summary>
        /// Unlike the non-nullable Dose and TimesPerDay in SubjectMedicationModel, these are
        /// nullable, so either side of the pair can be empty.
        /// </summary>
        public double? OldDose { get; set; }
        public double? NewDose { get; set; }
        public double? OldTimesPerDay { get; set; }
        public double? NewTimesPerDay { get; set; }
        public int? OldAdministrationRouteId { get; set; }
        public int? NewAdministrationRouteId { get; set; }
        /// <summary>
        /// Indication and Note are strings, so an empty side is a null reference rather than a
        /// nullable value type.
        /// </summary>
        public string OldIndication { get; set; }
        public string NewIndication { get; set; }
        public string OldNote { get; set; }
        public string NewNote { get; set; }

        public SubjectMedicationRevisionModel() { }

        /// <summary>
        /// A straight field-by-field copy. The model keeps no reference to the revision once it is
        /// constructed.
        /// </summary>
        public SubjectMedicationRevisionModel(SubjectMedicationRevision revision)
        {
            ActionDate = revision.ActionDate;
            ActionIndex = revision.ActionIndex;
            ActionTaken = revision.ActionTaken;
            UserId = revision.UserId;
            Username = revision.Username;
            SubjectMedicationId = revision.SubjectMedicationId;
            SubjectId = revision.SubjectId;
            ChangeReason = revision.ChangeReason;
            OldMedicationId = revision.OldMedicationId;
            NewMedicationId = revision.NewMedicationId;
            OldBeginDate = revision.OldBeginDate;
            NewBeginDate = revision.NewBeginDate;
            OldEndDate = revision.OldEndDate;
            NewEndDate = revision.NewEndDate;
            OldDose = revision.OldDose;
            NewDose = revision.NewDose;
            OldTimesPerDay = revision.OldTimesPerDay;
            NewTimesPerDay = revision.NewTimesPerDay;
            OldAdministrationRouteId = revision.OldAdministrationRouteId;
            NewAdministrationRouteId = revision.NewAdministrationRouteId;
            OldIndication = revision.OldIndication;
            NewIndication = revision.NewIndication;
            OldNote = revision.OldNote;
            NewNote = revision.NewNote;
        }
    }
}
