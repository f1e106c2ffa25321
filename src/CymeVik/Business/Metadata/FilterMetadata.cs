/*
 * Describes a filter record as PropertyMetadata descriptors, each pairing a property name with a
 * flag, an optional size and a CLR type. Only the string properties carry a size; every other
 * property passes null for it.
 */
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata
{
    public class FilterMetadata : MetadataBase<object>
    {
        /// <summary>
        /// FilterId passes false for the flag, as do OutputIntervalGroupId, Description and
        /// LastUpdateDate; the rest pass true.
        /// </summary>
        public readonly PropertyMetadata FilterId = new PropertyMetadata("FilterId", false, null, typeof(int));
        public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int));
        public readonly PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", false, null, typeof(int));
        public readonly PropertyMetadata IsForSubjectVariablesOnly = new PropertyMetadata("IsForSubjectVariablesOnly", true, null, typeof(bool));
        public readonly PropertyMetadata FilterName = new PropertyMetadata("FilterName", true, 80, typeof(string));
        public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 3000, typeof(string));
        /// <summary>
        /// 2147483647 is int.MaxValue, the largest size an int argument can hold. Both where-clause
        /// properties use it, while FilterName gets 80 and Description 3000.
        /// </summary>
        public readonly PropertyMetadata RawWhereClause = new PropertyMetadata("RawWhereClause", true, 2147483647, typeof(string));
        public readonly PropertyMetadata WhereClause = new PropertyMetadata("WhereClause", true, 2147483647, typeof(string));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
    }
}
