/*
 * Describes an output interval group record as PropertyMetadata descriptors, with
 * IntervalGroupName the only string property (size 80). System.Data.Linq is imported for its
 * Binary type, which RowVersion uses.
 */
using CymeVik.Common.Core.Entities;
using System;
using System.Data.Linq;

namespace CymeVik.Business.Metadata
{
    public class OutputIntervalGroupMetadata : MetadataBase<object>
    {
        public readonly PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(int));
        public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
        public readonly PropertyMetadata IntervalGroupName = new PropertyMetadata("IntervalGroupName", true, 80, typeof(string));
        public readonly PropertyMetadata UseAllFixedIntervals = new PropertyMetadata("UseAllFixedIntervals", true, null, typeof(bool));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        /// <summary>
        /// RowVersion and OutputIntervalGroupId are the only two descriptors here that pass false
        /// for the flag.
        /// </summary>
        public readonly PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", false, null, typeof(Binary));
    }
}
