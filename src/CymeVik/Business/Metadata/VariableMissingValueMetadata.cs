/*
 * Describes a missing value defined on a variable: begin and end values as doubles, a display name
 * and order, a Guid global id, and last-update fields. The fields are readonly PropertyMetadata
 * instances on a MetadataBase<Object> subclass.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class VariableMissingValueMetadata : MetadataBase<Object>
    {
        /// <summary>
        /// VariableMissingValueId passes false while VariableIdentity passes true.
        /// </summary>
        public readonly PropertyMetadata VariableMissingValueId = new PropertyMetadata("VariableMissingValueId", false, default(int?), typeof (int));
        public readonly PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, default(int?), typeof (int));
        public readonly PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", true, default(int?), typeof(double));
        public readonly PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", true, default(int?), typeof(double));
        /// <summary>
        /// DisplayName is the only string entry, passing 120.
        /// </summary>
        public readonly PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string));
        public readonly PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, default(int?), typeof (int));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, default(int?), typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int));
        /// <summary>
        /// LastUpdateDate passes false even though LastUpdateUserId passes true.
        /// </summary>
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, default(int?), typeof (DateTime));
    }
}
