/*
 * Maps one row of the dbo.Document table for LINQ to SQL: each column attribute points at a
 * private Storage field, and each public setter raises OnPropertyChanging and OnPropertyChanged
 * only when the incoming value differs from the stored one. Alongside the mapping, a single shared
 * ClassMetadata object describes every column by name, type and length. A new instance starts with
 * a fresh GlobalId and DocumentId 0, and the database fills in DocumentId on insert. Reset and
 * Clone work on an instance that already exists and leave the column values alone.
 */
using System;
using System.Diagnostics;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Documents {
    [Table(Name = "dbo.Document")]
    public class Document : PersistenceBase {
        /// <summary>
        /// Returns the same shared descriptor object for every Document, so nothing in it is per
        /// instance.
        /// </summary>
        public ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
        }

        /// <summary>
        /// Returns the type cached in the static _type field instead of calling GetType, so a
        /// subclass would still report Document.
        /// </summary>
        public override Type GetEntityType() {
            return _type;
        }

        /// <summary>
        /// Singleton: the constructor is private and the one instance is built by the static field
        /// initializer before first use.
        /// </summary>
        public class ClassMetadata {
            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance {
                get { return _instance; }
            }

            /// <summary>
            /// The second argument is true for exactly the columns mapped NOT NULL below, and the
            /// third is set only for FileName, where 80 matches varchar(80).
            /// </summary>
            public PropertyMetadata DocumentId = new PropertyMetadata("DocumentId", true, null, typeof (int), false);
            public PropertyMetadata FileDefinitionId = new PropertyMetadata("FileDefinitionId", false, null, typeof (int), false);
            public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof (int), false);
            public PropertyMetadata ConversationMessageId = new PropertyMetadata("ConversationMessageId", false, null, typeof (int), false);
            public PropertyMetadata ProjectSubjectProjectId = new PropertyMetadata("ProjectSubjectProjectId", false, null, typeof (int), false);
            public PropertyMetadata ProjectSubjectSubjectId = new PropertyMetadata("ProjectSubjectSubjectId", false, null, typeof (int), false);
            public PropertyMetadata QueryId = new PropertyMetadata("QueryId", false, null, typeof (int), false);
            public PropertyMetadata SubjectSubjectId = new PropertyMetadata("SubjectSubjectId", false, null, typeof (int), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", false, null, typeof (int), false);
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof (int), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof (Guid), false);
            public PropertyMetadata FileName = new PropertyMetadata("FileName", true, 80, typeof (String), false);
            public PropertyMetadata Contents = new PropertyMetadata("Contents", true, null, typeof (Byte[]), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof (DateTime), false);

            private ClassMetadata() {
            }
        }

        private static readonly Type _type = typeof (Document);
        /// <summary>
        /// Seeded here so a new, unsaved document already has a unique GlobalId; when a row is
        /// loaded, LINQ to SQL writes the stored value straight into this Storage field, replacing
        /// it.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();

        [DebuggerStepThrough]
        public Document() {
        }

        #region Generated Persistence Properties

        private Int32 _documentId;
        private int? _fileDefinitionId;
        private int? _encounterId;
        private int? _conversationMessageId;
        private int? _projectSubjectProjectId;
        private int? _projectSubjectSubjectId;
        private int? _queryId;
        private int? _subjectSubjectId;
        private int? _userId;
        private int? _variableId;
        private String _fileName;
        private Byte[] _contents;
        private DateTime _lastUpdateDate;

        /// <summary>
        /// IsDbGenerated means the database assigns this on insert and LINQ to SQL writes it back
        /// afterwards, so it stays 0 on a new instance until it is submitted.
        /// </summary>
        [Column(Name = "DocumentId", Storage = "_documentId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public Int32 DocumentId {
            get { return _documentId; }
            set {
                if (_documentId != value) {
                    OnPropertyChanging("DocumentId");
                    _documentId = value;
                    OnPropertyChanged("DocumentId");
                }
            }
        }

        [Column(Name = "FileDefinitionId", Storage = "_fileDefinitionId", DbType = "int")]
        public int? FileDefinitionId {
            get { return _fileDefinitionId; }
            set {
                // Lifted comparison on int?: null against null counts as equal and raises nothing,
                // while null against 5 is unequal, so both change events fire.
                if (_fileDefinitionId != value) {
                    OnPropertyChanging("FileDefinitionId");
                    _fileDefinitionId = value;
                    OnPropertyChanged("FileDefinitionId");
                }
            }
        }

        [Column(Name = "EncounterId", Storage = "_encounterId", DbType = "int")]
        public int? EncounterId {
            get { return _encounterId; }
            set {
                if (_encounterId != value) {
                    OnPropertyChanging("EncounterId");
                    _encounterId = value;
                    OnPropertyChanged("EncounterId");
                }
            }
        }

        [Column(Name = "ConversationMessageId", Storage = "_conversationMessageId", DbType = "int")]
        public int? ConversationMessageId {
            get { return _conversationMessageId; }
            set {
                if (_conversationMessageId != value) {
                    OnPropertyChanging("ConversationMessageId");
                    _conversationMessageId = value;
                    OnPropertyChanged("ConversationMessageId");
                }
            }
        }

        [Column(Name = "ProjectSubjectProjectId", Storage = "_projectSubjectProjectId", DbType = "int")]
        public int? ProjectSubjectProjectId {
            get { return _projectSubjectProjectId; }
            set {
                if (_projectSubjectProjectId != value) {
                    OnPropertyChanging("ProjectSubjectProjectId");
                    _projectSubjectProjectId = value;
                    OnPropertyChanged("ProjectSubjectProjectId");
                }
            }
        }

        [Column(Name = "ProjectSubjectSubjectId", Storage = "_projectSubjectSubjectId", DbType = "int")]
        public int? ProjectSubjectSubjectId {
            get { return _projectSubjectSubjectId; }
            set {
                if (_projectSubjectSubjectId != value) {
                    OnPropertyChanging("ProjectSubjectSubjectId");
                    _projectSubjectSubjectId = value;
                    OnPropertyChanged("ProjectSubjectSubjectId");
                }
            }
        }

        [Column(Name = "QueryId", Storage = "_queryId", DbType = "int")]
        public int? QueryId {
            get { return _queryId; }
            set {
                if (_queryId != value) {
                    OnPropertyChanging("QueryId");
                    _queryId = value;
                    OnPropertyChanged("QueryId");
                }
            }
        }

        [Column(Name = "SubjectSubjectId", Storage = "_subjectSubjectId", DbType = "int")]
        public int? SubjectSubjectId {
            get { return _subjectSubjectId; }
            set {
                if (_subjectSubjectId != value) {
                    OnPropertyChanging("SubjectSubjectId");
                    _subjectSubjectId = value;
                    OnPropertyChanged("SubjectSubjectId");
                }
            }
        }

        [Column(Name = "UserId", Storage = "_userId", DbType = "int")]
        public int? UserId {
            get { return _userId; }
            set {
                if (_userId != value) {
                    OnPropertyChanging("UserId");
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        [Column(Name = "VariableId", Storage = "_variableId", DbType = "int")]
        public int? VariableId {
            get { return _variableId; }
            set {
                if (_variableId != value) {
                    OnPropertyChanging("VariableId");
                    _variableId = value;
                    OnPropertyChanged("VariableId");
                }
            }
        }

        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId {
            get { return _globalId; }
            set {
                if (_globalId != value) {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        /// <summary>
        /// The value is normalized by TrimAndNullOutEmptyString before the change check, so the
        /// comparison uses the normalized value and not the raw input.
        /// </summary>
        [Column(Name = "FileName", Storage = "_fileName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public String FileName {
            get { return _fileName; }
            set {
                value = value.TrimAndNullOutEmptyString();
                if (_fileName != value) {
                    OnPropertyChanging("FileName");
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        [Column(Name = "Contents", Storage = "_contents", DbType = "varbinary(Max) NOT NULL", CanBeNull = false)]
        public Byte[] Contents {
            get { return _contents; }
            set {
                // Byte[] compares by reference: assigning a different array with identical bytes
                // still raises both events, while editing the current array in place raises none.
                if (_contents != value) {
                    OnPropertyChanging("Contents");
                    _contents = value;
                    OnPropertyChanged("Contents");
                }
            }
        }

        /// <summary>
        /// SQL Server datetime cannot hold dates before 1753, so the default DateTime.MinValue of a
        /// new instance must be replaced before an insert.
        /// </summary>
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate {
            get { return _lastUpdateDate; }
            set {
                if (_lastUpdateDate != value) {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        /// <summary>
        /// Clears only the inherited IsModified flag; property values are not rolled back, so later
        /// changes are measured from the current state.
        /// </summary>
        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone and the original share the same Contents array,
        /// and an in-place edit to it shows in both without raising a change event.
        /// </summary>
        public Document Clone() {
            return (Document) MemberwiseClone();
        }

        #endregion
    }
}
