/*
 * Checks how an interval's status is chosen for a subject that has no encounter yet. Interval
 * builds a time range from an offset in a given unit, with a fixed window of three days either
 * side. Status passes that range, with the subject's enrollment, death, discontinuation and
 * screening facts, to SubjectIntervalStatusCalculator. Each test asserts the status it returns.
 * The last two tests check a subject id template and an encounter holder that has no encounter
 * row.
 */
using System;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class SubjectIntervalStatusTests
    {
        // Baseline was 30 days ago; intervals are set in days from baseline with a window of 3 days either side.
        private static readonly DateTime Baseline = DateTime.Today.AddDays(-30);

        /// <summary>
        /// Only the offset uses the given unit; the window is always counted in days, so
        /// Interval(1, Weeks) is day 7 with a window from day 4 to day 10.
        /// </summary>
        private static IntervalTimeRangeValue Interval(int daysFromBaseline, IntervalTimeUnit unit = IntervalTimeUnit.Days)
        {
            return new IntervalTimeRangeValue(UtilsConvert.ConvertTimeUnitToSeconds(unit, daysFromBaseline),
                UtilsConvert.ConvertTimeUnitToSeconds(IntervalTimeUnit.Days, 3), UtilsConvert.ConvertTimeUnitToSeconds(IntervalTimeUnit.Days, 3));
        }

        /// <summary>
        /// Every fact except the interval has a default: an enrolled subject, no death, no
        /// discontinuation, no screening outcome, a creatable screening visit and the shared
        /// baseline. Each test overrides only what it checks.
        /// </summary>
        private static SubjectIntervalStatus Status(IntervalTimeRangeValue interval, EnrollmentStatus enrollment = EnrollmentStatus.Enrolled,
            DateTime? death = null, DateTime? discontinued = null, long? screeningSetAt = null,
            EnrollmentStatus screening = EnrollmentStatus.NotSet, bool screeningCreatable = true, DateTime? baseline = null)
        {
            return SubjectIntervalStatusCalculator.CalculateStatusForIntervalWithoutEncounter(enrollment, interval, baseline ?? Baseline, death, discontinued,
                screeningSetAt, screening, screeningCreatable);
        }

        [Fact]
        public void AnEnrolledSubjectsVisitIsDueInItsWindowMissedAfterAndNotDueBefore()
        {
            // Today is day 30. Day 32 spans days 29 to 35, so that visit is due. Week 1 spans days
            // 4 to 10, all in the past, so it is missed. About two months lies beyond day 35, so
            // that visit is not due yet.
            Assert.Equal(SubjectIntervalStatus.EncounterDue, Status(Interval(32)));
            Assert.Equal(SubjectIntervalStatus.EncounterMissed, Status(Interval(1, IntervalTimeUnit.Weeks)));
            Assert.Equal(SubjectIntervalStatus.EncounterNotDue, Status(Interval(2, IntervalTimeUnit.Months)));
        }

        [Fact]
        public void DeathThenDiscontinuationThenEnrollmentDecideBeforeTheDates()
        {
            DateTime dayTwenty = Baseline.AddDays(20);

            // Death and discontinuation are both on day 20 and the visit is on day 30; death takes
            // precedence over discontinuation.
            Assert.Equal(SubjectIntervalStatus.Deceased, Status(Interval(30), death: dayTwenty, discontinued: dayTwenty));
            Assert.Equal(SubjectIntervalStatus.Discontinued, Status(Interval(30), discontinued: dayTwenty));
            // A death on day 20 does not change a visit whose window closed on day 10, so that
            // visit stays missed. A subject still in screening gets not due for a day-7 visit,
            // even though its dates are past.
            Assert.Equal(SubjectIntervalStatus.EncounterMissed, Status(Interval(7), death: dayTwenty));
            Assert.Equal(SubjectIntervalStatus.EncounterNotDue, Status(Interval(7), enrollment: EnrollmentStatus.InScreening));
        }

        [Fact]
        public void AScreeningVisitTakesTheScreeningOutcome()
        {
            // A screening visit stands before baseline; with baseline 28 days ahead, one 28 days before it is due today.
            var screeningVisit = Interval(-28);
            DateTime baseline = DateTime.Today.AddDays(28);

            Assert.True(screeningVisit.IsScreeningInterval);
            // With no enrollment yet, the screening visit's status comes from its dates. Once a
            // screening outcome is given, that outcome replaces the dates: failed, passed or
            // unknown.
            Assert.Equal(SubjectIntervalStatus.EncounterDue, Status(screeningVisit, EnrollmentStatus.NotSet, baseline: baseline));
            Assert.Equal(SubjectIntervalStatus.Failed, Status(screeningVisit, EnrollmentStatus.NotSet, screening: EnrollmentStatus.FailedScreening, baseline: baseline));
            Assert.Equal(SubjectIntervalStatus.Passed, Status(screeningVisit, screening: EnrollmentStatus.Enrolled, baseline: baseline));
            Assert.Equal(SubjectIntervalStatus.Unknown, Status(screeningVisit, EnrollmentStatus.NotSet, screening: EnrollmentStatus.Unknown, baseline: baseline));
            // A screening visit the subject may not create is not due, even on its own date.
            Assert.Equal(SubjectIntervalStatus.EncounterNotDue, Status(screeningVisit, EnrollmentStatus.NotSet, screeningCreatable: false, baseline: baseline));
            // A missed screening visit before the one that set the status keeps its own status.
            Assert.Equal(SubjectIntervalStatus.EncounterMissed, Status(Interval(-40), EnrollmentStatus.NotSet, screeningSetAt: screeningVisit.SecondsFromBaseline,
                screening: EnrollmentStatus.FailedScreening, baseline: baseline));
        }

        [Fact]
        public void ASubjectIdTemplateWithAPlainSequenceTagGivesTheSequenceNumber()
        {
            // The {seq} tag is replaced by the number passed, with no padding, giving "RI-7".
            Assert.Equal("RI-7", CymeVik.Business.SubjectsNS.IdGenerationUtils.CreateSubjectId("RI-{seq}", 7, null));
        }

        [Fact]
        public void AnIntervalWithNoEncounterRowYetIsNeitherViewableNorEditable()
        {
            // Both rules are set to Always, so the false results come from the empty data sets,
            // which hold no encounter row.
            var holder = new EncounterHolder(7, new EncounterDataSet(), new VariableDataEntryDataSet())
                { EncounterSubjectEditRule = SubjectEncounterRule.Always, EncounterSubjectViewRule = SubjectEncounterRule.Always };

            Assert.False(holder.IsViewable);
            Assert.False(holder.IsEditable);
        }
    }
}
