/*
 * Describes a workspace record through readonly PropertyMetadata fields on a MetadataBase<Object>
 * subclass. System.Data.Linq is imported only for the Binary type that RowVersion uses.
 */
using System;
using System.Data.Linq;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class WorkspaceMetadata : MetadataBase<Object>
    {
        /// <summary>
        /// WorkspaceId passes false while CustomerId passes true.
        /// </summary>
        public readonly PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", false, default(int?), typeof(int));
        public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, default(int?), typeof(int));
        public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, default(int?), typeof(bool));
        public readonly PropertyMetadata IsPublic = new PropertyMetadata("IsPublic", true, default(int?), typeof(bool));
        /// <summary>
        /// WorkspaceName passes 250 and Description passes 500, and these are the only string
        /// entries.
        /// </summary>
        public readonly PropertyMetadata WorkspaceName = new PropertyMetadata("WorkspaceName", true, 250, typeof(string));
        public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, default(int?), typeof(Guid));
        /// <summary>
        /// RowVersion is typed System.Data.Linq.Binary and passes false and a null numeric
        /// argument.
        /// </summary>
        public readonly PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", false, default(int?), typeof(Binary));
    }
}
