/*
 * Copies an IInterval's name, type, baseline flag and timing values into a flat model. The target
 * is measured in TargetTimeUnit, while RangeBefore and RangeAfter share RangeTimeUnit. The two
 * parts of the window can therefore use different units, and a client must read each with its own
 * unit.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// An interval a portal's data-entry client can create encounters for: its name, type and
    /// timing window.
    /// </summary>
    public class IntervalModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Baseline { get; set; }
        public IntervalType Type { get; set; }
        public int Target { get; set; }
        public IntervalTimeUnit TargetTimeUnit { get; set; }
        public int RangeBefore { get; set; }
        public int RangeAfter { get; set; }
        public IntervalTimeUnit RangeTimeUnit { get; set; }
        /// <summary>
        /// Declared nullable so the model can hold no rule. It takes the interval's
        /// EncounterSubjectCreateRule under a shorter name.
        /// </summary>
        public SubjectEncounterRule? CreateRule { get; set; }

        public IntervalModel()
        {
        }

        public IntervalModel(IInterval interval)
        {
            Id = interval.IntervalId;
            Name = interval.IntervalName;
            Baseline = interval.IsBaseline;
            Type = interval.IntervalType;
            Target = interval.Target;
            TargetTimeUnit = interval.TargetTimeUnit;
            RangeBefore = interval.RangeBefore;
            RangeAfter = interval.RangeAfter;
            RangeTimeUnit = interval.RangeTimeUnit;
            CreateRule = interval.EncounterSubjectCreateRule;
        }
    }
}
