/*
 * Describes a medication record as PropertyMetadata descriptors in public readonly fields, each
 * giving a property name, a flag, an optional size and a CLR type.
 */
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata
{
    public class MedicationMetadata : MetadataBase<object>
    {
        public readonly PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", false, null, typeof(int));
        public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
        /// <summary>
        /// TradeName and GenericName take size 120, DataExportName 80, UnitOfMeasure 20 and
        /// Description 500, while the non-string properties pass null. MedicationId, Description
        /// and LastUpdateDate are the only descriptors passing false for the flag.
        /// </summary>
        public readonly PropertyMetadata TradeName = new PropertyMetadata("TradeName", true, 120, typeof(string));
        public readonly PropertyMetadata GenericName = new PropertyMetadata("GenericName", true, 120, typeof(string));
        public readonly PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, 80, typeof(string));
        public readonly PropertyMetadata UnitOfMeasure = new PropertyMetadata("UnitOfMeasure", true, 20, typeof(string));
        public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
    }
}
