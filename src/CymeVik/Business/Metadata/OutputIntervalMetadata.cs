/*
 * Describes an output interval record as PropertyMetadata descriptors. Its time fields repeat
 * those of IntervalMetadata: an interval name plus baseline offsets, kept both as a unit string
 * with an int count and as long seconds counts.
 */
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq;

namespace CymeVik.Business.Metadata
{
    public class OutputIntervalMetadata : MetadataBase<object>
    {
        public readonly PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int));
        /// <summary>
        /// Shares the name and int type of the key descriptor in OutputIntervalGroupMetadata, but
        /// passes true for the flag where that one passes false.
        /// </summary>
        public readonly PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(int));
        public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
        public readonly PropertyMetadata IsBaseline = new PropertyMetadata("IsBaseline", true, null, typeof(bool));
        public readonly PropertyMetadata FromBaselineTimeUnit = new PropertyMetadata("FromBaselineTimeUnit", true, 80, typeof(string));
        public readonly PropertyMetadata TimeUnitsFromBaseline = new PropertyMetadata("TimeUnitsFromBaseline", true, null, typeof(int));
        public readonly PropertyMetadata MaxBeforeAfterTimeUnit = new PropertyMetadata("MaxBeforeAfterTimeUnit", true, 80, typeof(string));
        public readonly PropertyMetadata MaxTimeUnitsBeforeInterval = new PropertyMetadata("MaxTimeUnitsBeforeInterval", true, null, typeof(int));
        public readonly PropertyMetadata MaxTimeUnitsAfterInterval = new PropertyMetadata("MaxTimeUnitsAfterInterval", true, null, typeof(int));
        /// <summary>
        /// As in IntervalMetadata, the three seconds fields are long rather than int, and all of
        /// them pass true for the flag.
        /// </summary>
        public readonly PropertyMetadata SecondsFromBaseline = new PropertyMetadata("SecondsFromBaseline", true, null, typeof(long));
        public readonly PropertyMetadata MaxSecondsBeforeInterval = new PropertyMetadata("MaxSecondsBeforeInterval", true, null, typeof(long));
        public readonly PropertyMetadata MaxSecondsAfterInterval = new PropertyMetadata("MaxSecondsAfterInterval", true, null, typeof(long));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        /// <summary>
        /// RowVersion uses System.Data.Linq.Binary. Together with OutputIntervalId, it is one of
        /// only two descriptors in this class passing false.
        /// </summary>
        public readonly PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", false, null, typeof(Binary));
    }
}
