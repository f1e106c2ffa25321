/*
 * Maps one message row for LINQ to SQL and for the DAO readers. Each new instance starts with
 * CreateDate and LastUpdateDate at the SQL Server minimum datetime and GlobalId as a fresh GUID,
 * and ConversationMessageDAO.Save replaces both dates with the stored values. Type is only a cast
 * over TypeId, so the two always agree.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;
using CymeVik.Business.Core;

namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// A message in a conversation (dbo.ConversationMessage). Type is the TypeId column as a
    /// ConversationMessageType; a message with a DeleteDate has been deleted by its author.
    /// </summary>
    [Table(Name = "dbo.ConversationMessage")]
    public class ConversationMessage : PersistenceBase
    {
        /// <summary>
        /// One Type instance shared by every message and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(ConversationMessage);

        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "int NOT NULL IDENTITY", CanBeNull = false)]
        public int ConversationMessageId { get; set; }

        [Column(DbType = "int NOT NULL", CanBeNull = false)]
        public int ConversationId { get; set; }

        [Column(DbType = "int NOT NULL", CanBeNull = false)]
        public int UserId { get; set; }

        /// <summary>
        /// SqlDateTime.MinValue is used rather than DateTime.MinValue, which a SQL datetime column
        /// cannot hold.
        /// </summary>
        [Column(DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime CreateDate { get; set; } = SqlDateTime.MinValue.Value;

        [Column(DbType = "int NOT NULL", CanBeNull = false)]
        public int TypeId { get; set; }

        public ConversationMessageType Type
        {
            // This is an unchecked enum cast: a TypeId such as 99 with no matching member still
            // gives a ConversationMessageType of value 99 instead of throwing.
            get { return (ConversationMessageType)TypeId; }
            set { TypeId = (int)value; }
        }

        [Column(DbType = "datetime")]
        public DateTime? DeleteDate { get; set; }

        [Column(DbType = "varchar(max)")]
        public string Text { get; set; }

        [Column(DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId { get; set; } = Guid.NewGuid();

        [Column(DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate { get; set; } = SqlDateTime.MinValue.Value;

        public override Type GetEntityType() => _type;
    }
}
