/*
 * Adds to the mapped Conversation entity the fields that carry no Column attribute, the
 * participant list, a new-row check and a shared metadata accessor.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Conversations
{
    [Table(Name = "dbo.Conversation")]
    public partial class Conversation:PersistenceBase
    {
        private static readonly Type _type = typeof(Conversation);

        public string CreateByUserFirstName { get; set; }

        public string CreateByUserLastName { get; set; }

        public System.DateTime? LastMessageTime { get; set; }

        public IList<ConversationUser> Users { get; set; }

        /// <summary>
        /// True whenever EntityIdManager does not recognise ConversationId as a persisted row's id.
        /// </summary>
        public bool IsInsert() => !EntityIdManager.IsIdForPersistedEntity(ConversationId);

        public ClassMetadata Metadata => ClassMetadata.Instance;

        public override Type GetEntityType() => _type;
    }
}
