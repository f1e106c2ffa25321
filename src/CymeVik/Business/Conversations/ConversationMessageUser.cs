/*
 * Maps one per-user message state row for ConversationDataContext and for
 * ConversationDAO.GetNewActivity. The three int columns together form the key, so each row is
 * identified by conversation, message and user.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;

namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// One reader's state of one message (dbo.ConversationMessageUser); a null ReadDate means the
    /// user has not read the message.
    /// </summary>
    [Table(Name = "dbo.ConversationMessageUser")]
    public class ConversationMessageUser : PersistenceBase
    {
        private static readonly Type _type = typeof(ConversationMessageUser);

        [Column(IsPrimaryKey = true, DbType = "int NOT NULL", CanBeNull = false)]
        public int ConversationId { get; set; }

        [Column(IsPrimaryKey = true, DbType = "int NOT NULL", CanBeNull = false)]
        public int ConversationMessageId { get; set; }

        [Column(IsPrimaryKey = true, DbType = "int NOT NULL", CanBeNull = false)]
        public int UserId { get; set; }

        [Column(DbType = "datetime")]
        public DateTime? ReadDate { get; set; }

        /// <summary>
        /// This property has no initializer, so a new instance holds DateTime.MinValue, which a
        /// datetime column cannot store.
        /// </summary>
        [Column(DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate { get; set; }

        public override Type GetEntityType() => _type;
    }
}
