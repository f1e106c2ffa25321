using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.DataEntry;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Encounters
{
    /// <summary>
    /// Utility class for static functions for use by screening encounter services or DataEntry form logic.  Can be
    /// used to check screening status change validity or calculate the appropriate status from data in the database.
    /// </summary>
    public static class ScreeningEncounterUtils
    {
        /// <summary>
        /// If the enrollment or screening status has not specifically been set on the subject and the screening status
        /// should logically be set according to the data provided, set the enrollment status to the appropriate value.
        /// </summary>
        /// <param name="projectId">The project id in question</param>
        /// <param name="details">Details about the encounter</param>
        /// <param name="newStatus">The newly calculated enrollment status for the encounter</param>
        /// <returns>
        /// One of the following:
        /// -calculated new status: only Unknown, PassedScreening or Enrolled allowed for determining encounters and Unknown for non-determining encounters.
        /// -NotSet: When no change is needed the enrollment status
        /// -UnknownInformational: When a non-determining encounter calculates to a determining screening status of Unknown, this
        /// value should be saved on the encounter.
        /// </returns>
        public static EnrollmentStatus AdjustEnrollmentStatus(int projectId, EncounterDetails details, EnrollmentStatus newStatus)
        {
            // Follow-up intervals and non-fixed intervals never drive a screening status, so these
            // return NotSet and leave the stored status untouched.
            if (details.IntervalUsageType == IntervalUsageType.FollowUpInterval || 
                details.IntervalType != IntervalType.Fixed)
            {
                return EnrollmentStatus.NotSet;
            }
            
            // Unknown is only informational when this encounter doesn't determine the status or a later encounter does
            if (newStatus == EnrollmentStatus.Unknown)
            {
                // Unknown is only reported as UnknownInformational when the encounter is
                // non-determining or a later encounter determines the status. A determining
                // encounter with no later determiner keeps Unknown as a real status.
                if (!details.DeterminesScreeningStatus || details.HasLaterEncounterThatDeterminesScreeningStatus)
                {
                    return EnrollmentStatus.UnknownInformational;
                }
            }

            // With randomization on, an Enrolled result is lowered to PassedScreening. Enrollment
            // then happens through the randomization step, not through this calculation.
            if (newStatus == EnrollmentStatus.Enrolled)
            {
                var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
                if (projectValue.UseRandomization)
                {
                    newStatus = EnrollmentStatus.PassedScreening;
                }
            }

            return newStatus;
        }

        /// <summary>
        /// Determines the enrollment status based on the variable values according to the screening expression stored with the interval.
        /// </summary>
        /// <param name="customerId">The customer id in question</param>
        /// <param name="variableValues">The new variable values</param>
        /// <param name="variables">One or more variable definitions for variables used in screening expression</param>
        /// <param name="encounterDetails">Information about the screening encounter in question.  Determines if a screening calculation is performed.
        /// Of type Screening with type Fixed and with the "Determines Screening Status" options selected.</param>
        /// <param name="intervalId">Screening interval</param>
        /// <param name="context">Has the other required information</param>
        /// <returns>Screening status calculated by screening expression, or NotSet if the expression shouldn't be evaluated or an expression hasn't been
        /// created for the interval.</returns>
        public static EnrollmentStatus CalculateEnrollmentStatus(int customerId, IList<DataEntryVariableValue> variableValues, IList<DataEntryVariableDefinition> variables,
            EncounterDetails encounterDetails, int intervalId, SqlContext context)
        {
            // All three conditions must hold: the encounter determines status, it is a Screening
            // interval, and the interval is Fixed. Anything else returns NotSet without touching
            // the expression.
            if (encounterDetails.DeterminesScreeningStatus && 
                encounterDetails.IntervalUsageType == IntervalUsageType.Screening &&
                encounterDetails.IntervalType == IntervalType.Fixed)
            {
                // If the screening expression was created when GUIDs weren't maintained for operators, then this will convert its format to the new style with operatorIds and recreate the variable requirements
                ServiceLocator<IIntervalServices>.Instance.RecreateIntervalAndScreeningExpressionIfNeeded(customerId, intervalId, null);

                // Only the first screening expression for the interval is used. If there is none,
                // the result is NotSet.
                var screeningExecutableExpression = DataEntryExpressionDAO.GetScreeningExecutableExpression(intervalId, context).FirstOrDefault();

                if (screeningExecutableExpression != null)
                {
                    IDictionary<string, IVariable> referencedVariables = new Dictionary<string, IVariable>();
                    // Only definitions whose VariableId the expression depends on are added, keyed
                    // by Code. Dictionary.Add throws if two of those definitions share a Code.
                    foreach (var variable in variables)
                    {
                        if (screeningExecutableExpression.DependentVariableIds.Contains(variable.VariableId))
                        {
                            referencedVariables.Add(variable.Code, variable);
                        }
                    }
                    var screeningExpression = VariableExpression.CreateFromExecutableExpression(referencedVariables, screeningExecutableExpression.Expression, screeningExecutableExpression.UserDefinedFunctions, false);
                    // The calculator evaluates the expression against the values entered at this
                    // visit. Values for variables missing from the map cannot be resolved by the
                    // expression.
                    var screeningCalculator = new EnrollmentStatusCalculator(screeningExpression, variableValues);
                    return screeningCalculator.CalculateEnrollmentStatus();
                }
            }

            return EnrollmentStatus.NotSet;
        }

        /// <summary>
        /// The DAO returns one date plus a flag saying whether it is a screening date or a baseline
        /// (enrolled) date. The date is routed into exactly one of the two nullable slots, and the
        /// other slot is left null.
        /// </summary>
        public static DateTime CalculateReferenceBaselineDate(int projectId, int subjectId, bool isEnrolled, SqlContext context)
        {
            var (baselineDate, firstScreeningTicks, isScreeningDate) =
                EncounterDAO.GetBaselineDateOrFirstScreeningDate(projectId, subjectId, context);
            DateTime? enrolledDate = isScreeningDate ? null : baselineDate;
            DateTime? screeningDate = isScreeningDate ? baselineDate : null;

            return EncounterUtils.CalculateReferenceBaselineDate(isEnrolled, enrolledDate, screeningDate, firstScreeningTicks);
        }

        /// <summary>
        /// Indicates if the the screening status on the subject should be set to the new value, as opposed to keeping the status
        /// determined by the current interval.
        /// </summary>
        /// <returns>If appropriate, indicates that the subject status on the Subject should be set to the status determined by the expression.</returns>
        public static bool ShouldSetNewScreeningStatusOnSubject(bool isRandomizationProject, EncounterDetails encounterDetails, 
            bool isForDoubleDataEntry, EnrollmentStatus subjectsOldStatus, EnrollmentStatus encountersOldStatus, EnrollmentStatus encountersNewStatus,
            IList<CymeVikError> errors)
        {
            // If the randomization is enabled and the status starts as Enrolled, it should remain enrolled because those entities manage destroying the random assignment
            // if the user attempts to screen the subject.
            bool subjectStatusWasEnrolled = isRandomizationProject && subjectsOldStatus == EnrollmentStatus.Enrolled;

            // Return if nothing is to be done
            if (encountersNewStatus == subjectsOldStatus || subjectStatusWasEnrolled || isForDoubleDataEntry ||
                encounterDetails.IntervalType != IntervalType.Fixed ||
                encounterDetails.IntervalUsageType != IntervalUsageType.Screening ||
                !encounterDetails.DeterminesScreeningStatus || encounterDetails.HasLaterEncounterThatDeterminesScreeningStatus)
            {
                // Any one of these conditions leaves the subject's status as it is. That covers:
                // no change, randomized and already Enrolled, double data entry, a non-fixed or
                // non-screening interval, a non-determining encounter, or a later encounter that
                // owns the status.
                return false;
            }

            // If the encounter was the reason the subject was enrolled and we're changing the encounter, only adjust the subject if the new PJSE.Status will
            // validly be Enrolled.  This allows us to adjust PJSE.EnrollmentStatus if the Subject Status was only set because of the reference screening encounter.
            // If we're not enrolling with the reference screening encounter,  don't adjust the subject status if no followups determine screening status.
            // If the enroll date was set on the subject, don't let it set the status to FailedScreening, which would clear the enroll date.
            if (encountersOldStatus == EnrollmentStatus.Enrolled)
            {
                // When this encounter previously produced Enrolled, the subject is updated only if
                // all three hold: there is no follow-up, randomization is off, and the subject's
                // Enrolled came from this encounter.
                if (encounterDetails.HasFollowUpEncounter)
                {
                    return false;
                }
                else if (isRandomizationProject)
                {
                    return false;
                }
                else if (!WasSubjectAutoEnrolledByThisEncounter(subjectsOldStatus, encountersOldStatus))
                {
                    return false;
                }
            }

            // If we have a follow up encounter that controls the enrollment status of theProjectSubjectEnrollment, only set the enrollment status if the status value calculated for this encounter is Enrolled since it
            // overrides StatusCalculatedBeforeThisEncounter.  Likewise, don't let a screening or enrollment encounter change a subject that has a later encounter that determines 
            // the enrollment status to not-determine because we're updating the encounter being created or edited, not the latest.  StatusCalculatedBeforeThisEncounter indicates the
            // status determined by the latest encounter.  StatusCalculatedByThisEncounter indicates what this encounter is calculated independently of other encounters.
            if (encounterDetails.HasFollowUpEncounter)
            {
                // With a follow-up encounter present, only a move to Enrolled may reach the
                // subject. Any other result would override the status set by the follow-up.
                if (encountersNewStatus != EnrollmentStatus.Enrolled)
                {
                    return false;
                }
            }

            // Only these five statuses may be written to the subject. NotSet, UnknownInformational
            // and any other value are reported as an invalid parameter and rejected.
            if (encountersNewStatus == EnrollmentStatus.InScreening ||
                encountersNewStatus == EnrollmentStatus.PassedScreening ||
                encountersNewStatus == EnrollmentStatus.FailedScreening ||
                encountersNewStatus == EnrollmentStatus.Enrolled ||
                encountersNewStatus == EnrollmentStatus.Unknown)
            {
                return true;
            }
            else
            {
                var error = ErrorDefinition.General.InvalidParameterValue.ToError("Project Subject Enrollment Status", encountersNewStatus.ToString());
                errors.Add(error);
                return false;
            }
        }

        /// <summary>
        /// Validates that the new calculated status is consistent with this encounter's status calculation and the other encounters for this subject.
        /// Child validator for EncounterServices.SaveEncounter.  No validation is done if the subject is in DDE work list.
        /// </summary>
        /// <param name="projectId">Project containing the subject</param>
        /// <param name="siteId">Site's id that the subject is enrolled in</param>
        /// <param name="subjectsOldStatus">Screening status as it was retrieved from persistence, so that we can check if the subject is already Enrolled</param>
        /// <param name="encountersOldStatus"></param>
        /// <param name="encounterDetails">Information about the encounter being saved</param>
        /// <param name="newCalculatedStatus">Indicates the calculated status for this encounter</param>
        /// <param name="forDoubleDataEntry">if true, validation is not applied</param>
        /// <param name="errors">errors are appended to this list</param>
        /// <param name="context">database context</param>
        public static void ValidateNewStatus(int projectId, int siteId, EnrollmentStatus subjectsOldStatus, EnrollmentStatus encountersOldStatus, EncounterDetails encounterDetails,
                                      EnrollmentStatus newCalculatedStatus, bool forDoubleDataEntry, IList<CymeVikError> errors, SqlContext context)
        {
            // Do not apply any validation for non-determining encounters or encounters that are part of a work list during Double Data Entry,
            // Because we may be saving an Unknown status, which is only allowed when it's informational on a non-determining encounter
            if (!encounterDetails.DeterminesScreeningStatus || forDoubleDataEntry)
            {
                // Double data entry and non-determining encounters skip every check. Those paths
                // may legitimately save UnknownInformational.
                return;
            }

            // The status shouldn't calculate to NotSet, unless user doesn't have screen or enroll permission to this subject
            if (newCalculatedStatus == EnrollmentStatus.NotSet)
            {
                // A determining encounter must calculate a real status, so NotSet is an error
                // here. The method stops after the first error it adds.
                errors.Add(ErrorDefinition.General.InvalidParameterValue.ToError("Enrollment Status", newCalculatedStatus.ToString()));
                return;
            }
            // Check the subject status/enroll date change validity depending on whether later encounters exist
            else if (encounterDetails.HasLaterEncounterThatDeterminesScreeningStatus)
            {
                // When a later encounter determines the status, this one may only be InScreening
                // or UnknownInformational.
                if (!IsStatusValidForNonDeterminingEncounter(newCalculatedStatus))
                {
                    errors.Add(ErrorDefinition.Subject.ScreeningStatusChangedOnNonDeterminingEncounter.ToError(newCalculatedStatus.ToString()));
                    return;
                }
            }
            // Check the subject status/enroll date status change validity depending on current status and follow up encounters
            else if (!IsStatusValidForDeterminingEncounter(subjectsOldStatus, encountersOldStatus, encounterDetails.HasFollowUpEncounter, newCalculatedStatus))
            {
                errors.Add(ErrorDefinition.Subject.ScreeningStatusChangedWhenLaterEncounterExists.ToError(newCalculatedStatus.ToString()));
                return;
            }

            // If the policy for the site enforce that we screen all subjects, don't allow screening status to become Enrolled if there isn't room in the site.
            if (newCalculatedStatus == EnrollmentStatus.Enrolled && subjectsOldStatus != EnrollmentStatus.Enrolled) // As long as they're not already enrolled checking is allowed
            {
                // Site capacity is checked only when the subject is moving into Enrolled. A
                // subject who is already Enrolled is not re-checked. A non-null result means the
                // site refused, and it is added as an error.
                var error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(projectId, siteId, false, true, context);
                if (error != null) // Private enrollment refused
                {
                    errors.Add(error);
                }
            }
        }

        /// <summary>
        /// Supports validation checks that only set certain subject statuses on determining encounters, depending on if the encounter calculated
        /// status is different than the previously determined enrollment status, and on if the subject has a followup that determines screening stat.
        /// If the subject has followups, only Enrolled is allowed.  If a screening status is False, only statuses that would reason allow the subject
        /// to be screened are allowed: InScreening, PassedScreening, Enrolled and Unknown when the encounter is a follow-up encounter.
        /// </summary>
        private static bool IsStatusValidForDeterminingEncounter(EnrollmentStatus subjectsOldStatus, EnrollmentStatus encountersOldStatus, bool hasFollowUpEncounter, EnrollmentStatus newCalculatedStatus)
        {
            // Enrolled, PassedScreening and Unknown are always accepted for a determining
            // encounter.
            if (newCalculatedStatus == EnrollmentStatus.Enrolled || newCalculatedStatus == EnrollmentStatus.PassedScreening || newCalculatedStatus == EnrollmentStatus.Unknown)
            {
                return true;
            }
            // If the the status is not Enroll or PassedScreening, then we're not trying to enroll and the subjectStatus determines if we can set the status.
            // This prevents any follow-up encounters from changing the subject's enrollment status to InScreening or FailedScreening, affecting counts.
            else if (newCalculatedStatus == EnrollmentStatus.InScreening || newCalculatedStatus == EnrollmentStatus.FailedScreening)
            {
                // Dropping back to InScreening or FailedScreening is refused once a follow-up
                // exists, because it would change enrollment counts.
                if (hasFollowUpEncounter)
                {
                    return false;
                }
                else
                {
                    // PJSE status is not Enrolled or
                    // The current encounter's reference status is Enrolled and has not changed.
                    // This allows us to change the PJSE.EnrollmentStatus if it was set only because of an Enroll Date
                    return subjectsOldStatus != EnrollmentStatus.Enrolled || encountersOldStatus == EnrollmentStatus.Enrolled;
                }
            }
            else
            {
                // NotSet, UnknownInformational and any other status are never valid here.
                return false;
            }
        }

        private static bool IsStatusValidForNonDeterminingEncounter(EnrollmentStatus newStatus)
        {
            return newStatus == EnrollmentStatus.InScreening || newStatus == EnrollmentStatus.UnknownInformational;
        }

        /// <summary>
        /// Supports ShouldSetNewScreeningStatusOnSubject check for whether to automatically change the subject's screening status based on
        /// changes to the encounter.
        /// </summary>
        private static bool WasSubjectAutoEnrolledByThisEncounter(EnrollmentStatus subjectStatus, EnrollmentStatus encounterStatus)
        {
            // True only when both the subject and this encounter's previous status are Enrolled.
            return subjectStatus == EnrollmentStatus.Enrolled && encounterStatus == EnrollmentStatus.Enrolled;
        }
    }
}
