/*
 * Maps one row of the dbo.SubjectMedicationAuditLog table through LINQ to SQL Column attributes.
 * Each row pairs the old and new value of each tracked medication field with the user, subject,
 * action code, timestamp and change reason of the edit. Every mapped setter follows one pattern.
 * String values are first passed through StringUtils.TrimAndNullOutEmptyString. The result is
 * compared with the stored field, and only when they differ is OnPropertyChanging raised, the
 * field assigned and OnPropertyChanged raised. The names those notifications carry come from the
 * shared ClassMetadata singleton and are separate strings from the Column attribute names.
 * ChangeAction and Username exist only in memory and have no column.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// The two columns marked IsPrimaryKey below, ActionDate and ActionIndex, together form the
    /// row's key in this table.
    /// </summary>
    [Table(Name = "dbo.SubjectMedicationAuditLog")]
    public class SubjectMedicationRevision : PersistenceBase
    {
        #region Entity Metadata

        /// <summary>
        /// Every entity returns the same ClassMetadata object, and each setter reads its
        /// notification name from it.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;
        /// <summary>
        /// Static Type returned by GetEntityType, created once for the class instead of on each
        /// call.
        /// </summary>
        private static readonly Type _type = typeof(SubjectMedicationRevision);
        /// <summary>
        /// Describes each column with a PropertyMetadata built from a name, a flag, an optional
        /// length and a CLR type. The flag is true exactly for the columns declared NOT NULL below.
        /// The length matches the declared char or varchar size (1, 250, 500, 3000), and non-string
        /// columns pass null.
        /// </summary>
        public class ClassMetadata
        {
            /// <summary>
            /// Private, so the only instance is the one held in _instance.
            /// </summary>
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance => _instance;

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime));
            public PropertyMetadata ActionIndex = new PropertyMetadata("ActionIndex", true, null, typeof(int));
            public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof(string));
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
            public PropertyMetadata SubjectMedicationId = new PropertyMetadata("SubjectMedicationId", true, null, typeof(int));
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int));
            /// <summary>
            /// Every Old/New pair is declared with the flag false, matching its nullable column, so
            /// an audit row may leave either side of a pair empty.
            /// </summary>
            public PropertyMetadata OldMedicationId = new PropertyMetadata("OldMedicationId", false, null, typeof(int));
            public PropertyMetadata NewMedicationId = new PropertyMetadata("NewMedicationId", false, null, typeof(int));
            public PropertyMetadata OldBeginDate = new PropertyMetadata("OldBeginDate", false, null, typeof(DateTime));
            public PropertyMetadata NewBeginDate = new PropertyMetadata("NewBeginDate", false, null, typeof(DateTime));
            public PropertyMetadata OldEndDate = new PropertyMetadata("OldEndDate", false, null, typeof(DateTime));
            public PropertyMetadata NewEndDate = new PropertyMetadata("NewEndDate", false, null, typeof(DateTime));
            public PropertyMetadata OldDose = new PropertyMetadata("OldDose", false, null, typeof(double));
            public PropertyMetadata NewDose = new PropertyMetadata("NewDose", false, null, typeof(double));
            public PropertyMetadata OldTimesPerDay = new PropertyMetadata("OldTimesPerDay", false, null, typeof(double));
            public PropertyMetadata NewTimesPerDay = new PropertyMetadata("NewTimesPerDay", false, null, typeof(double));
            public PropertyMetadata OldAdministrationRouteId = new PropertyMetadata("OldAdministrationRouteId", false, null, typeof(int));
            public PropertyMetadata NewAdministrationRouteId = new PropertyMetadata("NewAdministrationRouteId", false, null, typeof(int));
            public PropertyMetadata OldIndication = new PropertyMetadata("OldIndication", false, 250, typeof(string));
            public PropertyMetadata NewIndication = new PropertyMetadata("NewIndication", false, 250, typeof(string));
            public PropertyMetadata OldNote = new PropertyMetadata("OldNote", false, 500, typeof(string));
            public PropertyMetadata NewNote = new PropertyMetadata("NewNote", false, 500, typeof(string));
            public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the static _type field, typeof(SubjectMedicationRevision), for every instance,
        /// clones included.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }

        private DateTime _actionDate;
        /// <summary>
        /// ActionDate is one half of the composite key. It is not marked IsDbGenerated, so the
        /// value held in the field is the one written. A never-assigned field holds
        /// DateTime.MinValue.
        /// </summary>
        [Column(Name = "ActionDate", Storage = "_actionDate", DbType = "datetime NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public DateTime ActionDate
        {
            get { return _actionDate; }
            // Assigning the value already held raises neither notification.
            set { if (_actionDate != value) { OnPropertyChanging(Metadata.ActionDate.Name); _actionDate = value ; OnPropertyChanged(Metadata.ActionDate.Name); } }
        }

        private int _actionIndex;

        /// <summary>
        /// Declared IDENTITY and IsDbGenerated, so the database produces this value on insert and
        /// LINQ to SQL reads it back into the field, instead of taking it from the entity.
        /// </summary>
        [Column(Name = "ActionIndex", Storage = "_actionIndex", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true,
            CanBeNull = false)]
        public int ActionIndex
        {
            get => _actionIndex;
            set
            {
                if (_actionIndex != value)
                {
                    OnPropertyChanging(Metadata.ActionIndex.Name);
                    _actionIndex = value;
                    OnPropertyChanged(Metadata.ActionIndex.Name);
                }
            }
        }

        private string _actionTaken;

        /// <summary>
        /// Holds the single-character action code that the ChangeAction property converts.
        /// </summary>
        [Column(Name = "ActionTaken", Storage = "_actionTaken", DbType = "char(1) NOT NULL", CanBeNull = false)]
        public string ActionTaken
        {
            get => _actionTaken;
            set
            {
                // Normalizing before the comparison means the equality test and the stored field
                // both see the value returned by StringUtils.TrimAndNullOutEmptyString, not the
                // raw input. Two inputs that normalize to the same string count as no change.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // String inequality compares contents ordinally and accepts null on either side,
                // so assigning null over null raises nothing.
                if (_actionTaken != value)
                {
                    OnPropertyChanging(Metadata.ActionTaken.Name);
                    _actionTaken = value;
                    OnPropertyChanged(Metadata.ActionTaken.Name);
                }
            }
        }

        private int _userId;
        /// <summary>
        /// UserId, SubjectMedicationId and SubjectId are non-nullable ints on NOT NULL columns. An
        /// unassigned one holds 0, and assigning 0 to it raises no notification.
        /// </summary>
        [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", CanBeNull = false)]
        public int UserId
        {
            get { return _userId; }
            set { if (_userId != value) { OnPropertyChanging(Metadata.UserId.Name); _userId = value ; OnPropertyChanged(Metadata.UserId.Name); } }
        }

        private int _subjectMedicationId;
        [Column(Name = "SubjectMedicationId", Storage = "_subjectMedicationId", DbType = "int NOT NULL", CanBeNull = false)]
        public int SubjectMedicationId
        {
            get { return _subjectMedicationId; }
            set { if (_subjectMedicationId != value) { OnPropertyChanging(Metadata.SubjectMedicationId.Name); _subjectMedicationId = value ; OnPropertyChanged(Metadata.SubjectMedicationId.Name); } }
        }

        private int _subjectId;
        [Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int NOT NULL", CanBeNull = false)]
        public int SubjectId
        {
            get { return _subjectId; }
            set { if (_subjectId != value) { OnPropertyChanging(Metadata.SubjectId.Name); _subjectId = value ; OnPropertyChanged(Metadata.SubjectId.Name); } }
        }

        private Int32? _oldMedicationId;
        /// <summary>
        /// The Old/New pairs use nullable types so either side can hold null. The lifted != treats
        /// null and null as equal and null against any value as different, so clearing a set value
        /// does raise notifications.
        /// </summary>
        [Column(Name = "OldMedicationId", Storage = "_oldMedicationId", DbType = "int")]
        public Int32? OldMedicationId
        {
            get { return _oldMedicationId; }
            set { if (_oldMedicationId != value) { OnPropertyChanging(Metadata.OldMedicationId.Name); _oldMedicationId = value ; OnPropertyChanged(Metadata.OldMedicationId.Name); } }
        }

        private Int32? _newMedicationId;
        [Column(Name = "NewMedicationId", Storage = "_newMedicationId", DbType = "int")]
        public Int32? NewMedicationId
        {
            get { return _newMedicationId; }
            set { if (_newMedicationId != value) { OnPropertyChanging(Metadata.NewMedicationId.Name); _newMedicationId = value ; OnPropertyChanged(Metadata.NewMedicationId.Name); } }
        }

        private DateTime? _oldBeginDate;
        [Column(Name = "OldBeginDate", Storage = "_oldBeginDate", DbType = "datetime")]
        public DateTime? OldBeginDate
        {
            get { return _oldBeginDate; }
            set { if (_oldBeginDate != value) { OnPropertyChanging(Metadata.OldBeginDate.Name); _oldBeginDate = value ; OnPropertyChanged(Metadata.OldBeginDate.Name); } }
        }

        private DateTime? _newBeginDate;
        [Column(Name = "NewBeginDate", Storage = "_newBeginDate", DbType = "datetime")]
        public DateTime? NewBeginDate
        {
            get { return _newBeginDate; }
            set { if (_newBeginDate != value) { OnPropertyChanging(Metadata.NewBeginDate.Name); _newBeginDate = value ; OnPropertyChanged(Metadata.NewBeginDate.Name); } }
        }

        private DateTime? _oldEndDate;
        [Column(Name = "OldEndDate", Storage = "_oldEndDate", DbType = "datetime")]
        public DateTime? OldEndDate
        {
            get { return _oldEndDate; }
            set { if (_oldEndDate != value) { OnPropertyChanging(Metadata.OldEndDate.Name); _oldEndDate = value ; OnPropertyChanged(Metadata.OldEndDate.Name); } }
        }

        private DateTime? _newEndDate;
        [Column(Name = "NewEndDate", Storage = "_newEndDate", DbType = "datetime")]
        public DateTime? NewEndDate
        {
            get { return _newEndDate; }
            set { if (_newEndDate != value) { OnPropertyChanging(Metadata.NewEndDate.Name); _newEndDate = value ; OnPropertyChanged(Metadata.NewEndDate.Name); } }
        }

        private Double? _oldDose;
        [Column(Name = "OldDose", Storage = "_oldDose", DbType = "decimal")]
        public Double? OldDose
        {
            get { return _oldDose; }
            // The setter compares Double? values in memory. Assigning double.NaN therefore always
            // counts as a change, because NaN never equals itself.
            set { if (_oldDose != value) { OnPropertyChanging(Metadata.OldDose.Name); _oldDose = value ; OnPropertyChanged(Metadata.OldDose.Name); } }
        }

        private Double? _newDose;
        [Column(Name = "NewDose", Storage = "_newDose", DbType = "decimal")]
        public Double? NewDose
        {
            get { return _newDose; }
            set { if (_newDose != value) { OnPropertyChanging(Metadata.NewDose.Name); _newDose = value ; OnPropertyChanged(Metadata.NewDose.Name); } }
        }

        private Double? _oldTimesPerDay;
        [Column(Name = "OldTimesPerDay", Storage = "_oldTimesPerDay", DbType = "decimal")]
        public Double? OldTimesPerDay
        {
            get { return _oldTimesPerDay; }
            set { if (_oldTimesPerDay != value) { OnPropertyChanging(Metadata.OldTimesPerDay.Name); _oldTimesPerDay = value ; OnPropertyChanged(Metadata.OldTimesPerDay.Name); } }
        }

        private Double? _newTimesPerDay;
        [Column(Name = "NewTimesPerDay", Storage = "_newTimesPerDay", DbType = "decimal")]
        public Double? NewTimesPerDay
        {
            get { return _newTimesPerDay; }
            set { if (_newTimesPerDay != value) { OnPropertyChanging(Metadata.NewTimesPerDay.Name); _newTimesPerDay = value ; OnPropertyChanged(Metadata.NewTimesPerDay.Name); } }
        }

        private Int32? _oldAdministrationRouteId;
        [Column(Name = "OldAdministrationRouteId", Storage = "_oldAdministrationRouteId", DbType = "int")]
        public Int32? OldAdministrationRouteId
        {
            get { return _oldAdministrationRouteId; }
            set { if (_oldAdministrationRouteId != value) { OnPropertyChanging(Metadata.OldAdministrationRouteId.Name); _oldAdministrationRouteId = value ; OnPropertyChanged(Metadata.OldAdministrationRouteId.Name); } }
        }

        private Int32? _newAdministrationRouteId;
        [Column(Name = "NewAdministrationRouteId", Storage = "_newAdministrationRouteId", DbType = "int")]
        public Int32? NewAdministrationRouteId
        {
            get { return _newAdministrationRouteId; }
            set { if (_newAdministrationRouteId != value) { OnPropertyChanging(Metadata.NewAdministrationRouteId.Name); _newAdministrationRouteId = value ; OnPropertyChanged(Metadata.NewAdministrationRouteId.Name); } }
        }

        private string _oldIndication;
        [Column(Name = "OldIndication", Storage = "_oldIndication", DbType = "varchar(250)")]
        public string OldIndication
        {
            get => _oldIndication;
            set
            {
                // Old and new indication are set independently, and nothing here requires them to
                // differ, so a revision can record the same text on both sides.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_oldIndication != value)
                {
                    OnPropertyChanging(Metadata.OldIndication.Name);
                    _oldIndication = value;
                    OnPropertyChanged(Metadata.OldIndication.Name);
                }
            }
        }

        private string _newIndication;
        [Column(Name = "NewIndication", Storage = "_newIndication", DbType = "varchar(250)")]
        public string NewIndication
        {
            get => _newIndication;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_newIndication != value)
                {
                    OnPropertyChanging(Metadata.NewIndication.Name);
                    _newIndication = value;
                    OnPropertyChanged(Metadata.NewIndication.Name);
                }
            }
        }

        private string _oldNote;
        [Column(Name = "OldNote", Storage = "_oldNote", DbType = "varchar(500)")]
        public string OldNote
        {
            get => _oldNote;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_oldNote != value)
                {
                    OnPropertyChanging(Metadata.OldNote.Name);
                    _oldNote = value;
                    OnPropertyChanged(Metadata.OldNote.Name);
                }
            }
        }

        private string _newNote;
        [Column(Name = "NewNote", Storage = "_newNote", DbType = "varchar(500)")]
        public string NewNote
        {
            get => _newNote;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_newNote != value)
                {
                    OnPropertyChanging(Metadata.NewNote.Name);
                    _newNote = value;
                    OnPropertyChanged(Metadata.NewNote.Name);
                }
            }
        }

        /// <summary>
        /// ChangeReason has no Old/New pair. It is the one free-text reason stored on the row,
        /// sized by its 3000-character column.
        /// </summary>
        private string _changeReason;
        [Column(Name = "ChangeReason", Storage = "_changeReason", DbType = "varchar(3000)")]
        public string ChangeReason
        {
            get => _changeReason;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_changeReason != value)
                {
                    OnPropertyChanging(Metadata.ChangeReason.Name);
                    _changeReason = value;
                    OnPropertyChanged(Metadata.ChangeReason.Name);
                }
            }
        }

        /// <summary>
        /// Computed on every read from ActionTaken through ChangeActionUtils.Convert. It has no
        /// Column attribute and no backing field, so it is never stored on its own and always
        /// reflects the current ActionTaken.
        /// </summary>
        public ChangeAction ChangeAction => ChangeActionUtils.Convert(ActionTaken);

        /// <summary>
        /// Plain auto-property with no Column attribute and no change notifications, so it is
        /// outside the table mapping, and setting it does not mark the entity as changed through
        /// the notification path.
        /// </summary>
        public string Username { get; set; }

        #endregion

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this empty constructor, and every field
        /// starts at its default value.
        /// </summary>
        [DebuggerStepThrough]
        public SubjectMedicationRevision()
        {
        }

        /// <summary>Sets the entity to appear not modified.</summary>
        /// <seealso cref="IsModified"/>
        public void Reset()
        {
            // Only the IsModified flag is cleared; the property values stay as they are and no
            // notifications are raised.
            IsModified = false;
        }

        /// <summary>Returns a copy of this entity.</summary>
        /// <seealso cref="Equals"/>
        public SubjectMedicationRevision Clone()
        {
            // MemberwiseClone copies every field, including any declared in PersistenceBase,
            // without running a constructor. The fields declared in this class are value types,
            // nullable value types or strings, so the copy shares no mutable state defined here.
            return (SubjectMedicationRevision) MemberwiseClone();
        }
    }
}
