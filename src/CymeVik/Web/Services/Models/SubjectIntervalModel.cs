/*
 * Describes one interval of a subject's schedule together with the subject's encounter there. The
 * constructor takes the interval and encounter data from one IntervalEncounter, but the enrollment
 * status comes separately from the caller, so every interval built for a subject can carry that
 * subject's one status.
 */
using System;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// An interval of a subject's schedule with the subject's encounter in it, if any.
    /// </summary>
    public class SubjectIntervalModel
    {
        public int IntervalId { get; set; }
        public string IntervalName { get; set; }
        public IntervalType IntervalType { get; set; }
        public double DisplayOrder { get; set; }
        public bool IsBaseline { get; set; }
        /// <summary>
        /// Copied from the encounter as it is; a null EncounterId or EncounterDate comes through
        /// unchanged.
        /// </summary>
        public int? EncounterId { get; set; }
        public DateTime? EncounterDate { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public EnrollmentStatus EnrollmentStatus { get; set; }

        public SubjectIntervalModel()
        {
        }

        public SubjectIntervalModel(EnrollmentStatus enrollmentStatus, IntervalEncounter encounter)
        {
            IntervalId = encounter.IntervalId;
            IntervalName = encounter.IntervalName;
            IntervalType = encounter.IntervalType;
            DisplayOrder = encounter.DisplayOrder;
            IsBaseline = encounter.IsBaseline;
            EncounterId = encounter.EncounterId;
            EncounterDate = encounter.EncounterDate;
            DataCompletionStatus = encounter.DataCompletionStatus;
            EnrollmentStatus = enrollmentStatus;
        }
    }
}
