/*
 * Describes one logged change to a variable value: when it happened, its index, the action taken,
 * the user, the variable and the value itself, typed as Object.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class VariableValueRevisionMetadata : MetadataBase<Object>
    {
        public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, default(int?), typeof (DateTime));
        public readonly PropertyMetadata ActionIndex = new PropertyMetadata("ActionIndex", true, default(int?), typeof (int));
        /// <summary>
        /// ActionTaken is a string entry passing 1, the smallest numeric argument among the string
        /// entries in these metadata classes.
        /// </summary>
        public readonly PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", false, 1, typeof (string));
        public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, default(int?), typeof (int));
        /// <summary>
        /// Username takes EntityConstants.Username at construction rather than building its own
        /// descriptor, as SubjectMedicationRevisionMetadata does.
        /// </summary>
        public readonly PropertyMetadata Username = EntityConstants.Username;
        public readonly PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256, typeof (string));
        public readonly PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, default(int?), typeof (int));
        public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, default(int?), typeof (Object));
    }
}
