/*
 * Recalculates a subject's screening enrollment status from a stored snapshot: whether the subject
 * has a follow-up encounter, and which encounter, if any, is the screening one. A subject already
 * enrolled in a randomized project is left alone. With neither a screening nor a follow-up
 * encounter, Screen is called on the enrollment and the result is saved. With a screening
 * encounter, the status is recomputed from the screening expression and the encounter's variable
 * values, then written to the encounter and, where the screening rules allow, to the subject. A
 * subject with only a follow-up encounter is not changed.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Encounters;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;

namespace CymeVik.Business.IntervalsNS
{
    public sealed class ScreeningStatusRecalculationInformation
    {
        public int SubjectId { get; }
        private bool HasFollowUpEncounter { get; }
        private int? ScreeningEncounterId { get; }

        public ScreeningStatusRecalculationInformation(int subjectId, bool hasFollowUpEncounter, int? screeningEncounterId)
        {
            SubjectId = subjectId;
            HasFollowUpEncounter = hasFollowUpEncounter;
            ScreeningEncounterId = screeningEncounterId;
        }

        public void RecalculateScreeningStatus(int customerId, int userId, int projectId, Subject subject)
        {
            var projectSubject = subject.Enrollment;
            var usesRandomization = subject.Enrollment.Project.UseRandomization;
            if (projectSubject.EnrollmentStatus == EnrollmentStatus.Enrolled & usesRandomization)
            {
                return;
            }
            // Screen changes the enrollment in memory, and the change is then saved through its
            // typed project-subject row.
            if (ScreeningEncounterId == null && !HasFollowUpEncounter)
            {
                projectSubject.Screen();
                ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
                return;
            }
            if (ScreeningEncounterId != null)
            {
                var encounterHolder = GetEncounterHolder(ScreeningEncounterId.Value, customerId);
                var newStatus = CalculateStatus(encounterHolder, projectId, subject);
                // The new status goes on the encounter row before the encounter is saved below,
                // whether or not the subject's own status changes.
                encounterHolder.EncounterDataSet.Encounter[0].EnrollmentStatusId = (int)newStatus;
                var errors = new List<CymeVikError>();
                var encounterDetails = encounterHolder.GetEncounterDetails(HasFollowUpEncounter);
                // The fixed NotInProject and NotSet arguments mean the decision varies only with
                // randomization use, the encounter details and the new status.
                var shouldSetNewStatus =
                    ScreeningEncounterUtils.ShouldSetNewScreeningStatusOnSubject(usesRandomization, encounterDetails,
                        false, EnrollmentStatus.NotInProject,
                        EnrollmentStatus.NotSet, newStatus, errors);
                if (errors.Any())
                {
                    // Only the first reported error is carried in the exception, and this method
                    // has not written anything to the database at this point.
                    throw new CymeVikException($"Status {newStatus} is not a valid status for subject", errors[0], null);
                }
                // The subject status update and the encounter save share one context, and an
                // exception from either is handed to the context's HandleException.
                using (var context = new SqlContext(true))
                {
                    try
                    {
                        if (shouldSetNewStatus)
                        {
                            ProjectSubjectDAO.UpdateEnrollmentStatus(userId, projectId, subject.SubjectId, newStatus, null, context);
                        }
                        EncounterDataEntryManager.UpdateData(userId, encounterHolder, new int[0], null, context);
                    }
                    catch (System.Exception exception)
                    {
                        context.HandleException(exception);
                    }
                }
            }
        }

        private static EnrollmentStatus CalculateStatus(EncounterHolder encounterHolder, int projectId, Subject subject)
        {
            // Values come from external dependent variables plus the encounter's own entries. The
            // screening expression is evaluated over them, and the project's adjustment rules are
            // applied afterwards.
            var variableValues = GetVariableValues(encounterHolder.IntervalId, projectId, subject, encounterHolder);
            var enrollmentStatusCalculator = new EnrollmentStatusCalculator(encounterHolder.ScreeningExpression, variableValues, encounterHolder.DataEntryDataSet.Variable);
            var newStatus = enrollmentStatusCalculator.CalculateEnrollmentStatus();
            var encounterDetails = encounterHolder.GetEncounterDetails(subject.Enrollment?.HasFollowUpEncounter ?? false);

            return ScreeningEncounterUtils.AdjustEnrollmentStatus(projectId, encounterDetails, newStatus);
        }

        private static EncounterHolder GetEncounterHolder(int encounterId, int customerId)
        {
            return EncounterDataEntryManager.SelectDataForUpdate(null, customerId, encounterId, true, false);
        }

        private static IDictionary<int, string> GetVariableValues(int intervalId, int projectId, Subject subject, EncounterHolder encounterHolder)
        {
            var variableValues = new Dictionary<int, string>();
            // Dictionary.Add throws on a repeated key, so a variable id may appear in only one of
            // the two sources.
            foreach (var kvp in VariableManager.SelectIntervalExternalDependentVariableValues(encounterHolder.EncounterId,
                intervalId, projectId, subject.SubjectId))
            {
                variableValues.Add(kvp.Key, kvp.Value);
            }
            foreach (var variableValue in encounterHolder.DataEntryDataSet.VariableValue)
            {
                // A stored value is used first, then the memo, then an empty string.
                var t = (!variableValue.IsVariableValueNull()) ? variableValue.VariableValue : (!variableValue.IsMemoNull()) ? variableValue.Memo : "";
                variableValues.Add(variableValue.VariableId, t);
            }
            return variableValues;
        }
    }
}
