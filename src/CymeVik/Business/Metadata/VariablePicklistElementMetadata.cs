/*
 * Describes one element of a variable's pick list: its identity and element id, revision, numeric
 * value, display text, an optional data-entry override, display order, a missing-value marker, a
 * Guid and last-update fields. The fields are readonly and created per instance.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class VariablePicklistElementMetadata : MetadataBase<Object>
    {
        /// <summary>
        /// Of the two key entries, VariablePickListElementIdentity passes false and
        /// VariablePickListElementId passes true.
        /// </summary>
        public readonly PropertyMetadata VariablePickListElementIdentity = new PropertyMetadata("VariablePickListElementIdentity", false, default(int?), typeof (int));
        public readonly PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", true, default(int?), typeof (int));
        public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, default(int?), typeof (int));
        public readonly PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, default(int?), typeof (int));
        /// <summary>
        /// The element value is typed double. The text shown alongside it is DisplayName, whose 256
        /// matches PickListDisplayName in QuerySummaryMetadata and VariableValueRevisionMetadata.
        /// </summary>
        public readonly PropertyMetadata VariablePickListElementValue = new PropertyMetadata("VariablePickListElementValue", true, default(int?), typeof (double));
        public readonly PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 256, typeof (string));
        /// <summary>
        /// DataEntryOverride passes 3000 and false, the same number the ChangeReason entries use.
        /// </summary>
        public readonly PropertyMetadata DataEntryOverride = new PropertyMetadata("DataEntryOverride", false, 3000, typeof (string));
        public readonly PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, default(int?), typeof (int));
        public readonly PropertyMetadata IsMissingValue = new PropertyMetadata("IsMissingValue", true, default(int?), typeof (bool));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, default(int?), typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, default(int?), typeof(DateTime));
    }
}
