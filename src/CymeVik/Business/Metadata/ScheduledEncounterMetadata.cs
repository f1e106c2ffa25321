/*
 * Describes a scheduled encounter within an interval: identifiers, a baseline marker, a date
 * window and two status values. The fields are readonly PropertyMetadata instances created per
 * object. The status entries take the DataCompletionStatus and IntervalEncounterStatus enums as
 * their types, and IntervalName is the only string entry.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class ScheduledEncounterMetadata : MetadataBase<object>
  {
    /// <summary>
    /// EncounterId passes false while IntervalId passes true, so the two keys carry different
    /// flags.
    /// </summary>
    public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, default(int?), typeof(int));
    public readonly PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, default(int?), typeof(int));
    public readonly PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, default(int?), typeof(bool));
    /// <summary>
    /// The four date entries, ActualDate, AfterRange, BeforeRange and DueDate, each pass false and
    /// a null numeric argument.
    /// </summary>
    public readonly PropertyMetadata ActualDate = new PropertyMetadata("ActualDate", false, default(int?), typeof(DateTime));
    public readonly PropertyMetadata AfterRange = new PropertyMetadata("AfterRange", false, default(int?), typeof(DateTime));
    public readonly PropertyMetadata BeforeRange = new PropertyMetadata("BeforeRange", false, default(int?), typeof(DateTime));
    public readonly PropertyMetadata DataCompletionStatus = new PropertyMetadata("DataCompletionStatus", true, default(int?), typeof(DataCompletionStatus));
    public readonly PropertyMetadata DueDate = new PropertyMetadata("DueDate", false, default(int?), typeof(DateTime));
    public readonly PropertyMetadata IntervalStatus = new PropertyMetadata("IntervalStatus", true, default(int?), typeof(IntervalEncounterStatus));
    public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
  }
}
