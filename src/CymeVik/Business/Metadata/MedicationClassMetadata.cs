/*
 * Describes a medication class record as PropertyMetadata descriptors: int id and customer id
 * fields, a name of size 80, a description of size 500, a Guid GlobalId, and last-update user and
 * date. Only MedicationClassId, Description and LastUpdateDate pass false for the flag.
 */
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata
{
    public class MedicationClassMetadata : MetadataBase<object>
    {
        public readonly PropertyMetadata MedicationClassId = new PropertyMetadata("MedicationClassId", false, null, typeof(int));
        public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
        public readonly PropertyMetadata MedicationClassName = new PropertyMetadata("MedicationClassName", true, 80, typeof(string));
        public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
    }
}
