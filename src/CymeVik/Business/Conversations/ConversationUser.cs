/*
 * Maps one membership row for LINQ to SQL. Each column setter raises OnPropertyChanging and
 * OnPropertyChanged only when the new value differs, so assigning an equal value leaves change
 * tracking untouched. The Conversation reference goes through an EntityRef keyed on
 * ConversationId. LastUpdateDate and IsInsert share one state: a new instance starts at the SQL
 * minimum date, and IsInsert stays true until a stored date replaces it. Reset clears only
 * IsModified.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;
using CymeVik.Business.Core;

namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// A user taking part in a conversation (dbo.ConversationUser, keyed by ConversationId and
    /// UserId). Rows are only ever inserted; LastUpdateDate stays at SqlDateTime.MinValue until the
    /// insert returns the stored value.
    /// </summary>
    [Table(Name = "dbo.ConversationUser")]
    public class ConversationUser : PersistenceBase
    {
        private static readonly Type _type = typeof(ConversationUser);

        private int _conversationId;
        private int _userId;
        private bool _watching;
        private bool _hasEverRead;
        /// <summary>
        /// The setter compares these values as lifted nullables, so null over null raises no
        /// events, while null over a date does.
        /// </summary>
        private DateTime? _lastMessageNotificationSentCreateDate;
        /// <summary>
        /// SqlDateTime.MinValue is the marker that IsInsert tests, so assigning that value back
        /// makes a stored row look new again.
        /// </summary>
        private DateTime _lastUpdateDate = SqlDateTime.MinValue.Value;
        /// <summary>
        /// Backs the Conversation property, and the foreign-key association below ties it to
        /// ConversationId.
        /// </summary>
        private EntityRef<Conversation> _conversation;

        [Column(Name = "ConversationId", Storage = "_conversationId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int ConversationId
        {
            get { return _conversationId; }
            set
            {
                // An equal value returns without notifying; for example, setting ConversationId 5
                // over 5 raises nothing.
                if (_conversationId != value)
                {
                    // OnPropertyChanging is called before the field is written and
                    // OnPropertyChanged after it, so a listener on the first still sees the old
                    // value.
                    OnPropertyChanging("ConversationId");
                    _conversationId = value;
                    OnPropertyChanged("ConversationId");
                }
            }
        }

        [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public int UserId
        {
            get { return _userId; }
            set
            {
                if (_userId != value)
                {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        [Column(Name = "Watching", Storage = "_watching", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool Watching
        {
            get { return _watching; }
            set
            {
                if (_watching != value)
                {
                    OnPropertyChanging("Watching");
                    _watching = value;
                    OnPropertyChanged("Watching");
                }
            }
        }

        [Column(Name = "HasEverRead", Storage = "_hasEverRead", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool HasEverRead
        {
            get { return _hasEverRead; }
            set
            {
                if (_hasEverRead != value)
                {
                    OnPropertyChanging("HasEverRead");
                    _hasEverRead = value;
                    OnPropertyChanged("HasEverRead");
                }
            }
        }

        [Column(Name = "LastMessageNotificationSentCreateDate", Storage = "_lastMessageNotificationSentCreateDate", DbType = "datetime")]
        public DateTime? LastMessageNotificationSentCreateDate
        {
            get { return _lastMessageNotificationSentCreateDate; }
            set
            {
                if (_lastMessageNotificationSentCreateDate != value)
                {
                    OnPropertyChanging("LastMessageNotificationSentCreateDate");
                    _lastMessageNotificationSentCreateDate = value;
                    OnPropertyChanged("LastMessageNotificationSentCreateDate");
                }
            }
        }

        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        [Association(Name = "Conversation_ConversationUser", Storage = "_conversation", ThisKey = "ConversationId", OtherKey = "ConversationId", IsForeignKey = true)]
        public Conversation Conversation
        {
            // Reads _conversation.Entity, which for an instance materialized with deferred loading
            // can run a query on first access.
            get { return _conversation.Entity; }
            set { _conversation.Entity = value; }
        }

        /// <summary>
        /// True until the row is stored: the insert sets LastUpdateDate from the database.
        /// </summary>
        public bool IsInsert() => _lastUpdateDate == SqlDateTime.MinValue.Value;

        public void Reset()
        {
            // Only IsModified is cleared; the fields, including LastUpdateDate, keep their values,
            // so IsInsert gives the same answer as before.
            IsModified = false;
        }

        public override Type GetEntityType() => _type;
    }
}
