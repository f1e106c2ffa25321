/*
 * Maps one row of dbo.SubjectMedicationAuditLog using the same LINQ to SQL and change-notification
 * pattern as SubjectMedication. Each editable SubjectMedication column appears twice here, as a
 * nullable Old and New value, next to UserId, ActionDate, a one-character ActionTaken code and an
 * optional ChangeReason. The key is the pair ActionDate plus a database-generated ActionIndex.
 * ChangeAction decodes ActionTaken on every read, and Username is a plain property the mapping
 * never fills.
 */
using System;
using System.Data.Linq.Mapping;
using System.Text;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Serialization;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Maps to the audit-log table rather than dbo.SubjectMedication; this class has no GlobalId or
    /// LastUpdate columns, and its SubjectMedicationId is an ordinary int column rather than an
    /// identity.
    /// </summary>
    [Table(Name = "dbo.SubjectMedicationAuditLog")]
    public class SubjectMedicationRevision : PersistenceBase
    {
        /// <summary>
        /// Cached once, so GetEntityType returns SubjectMedicationRevision even for a derived
        /// instance that does not override it.
        /// </summary>
        private static readonly Type _type = typeof (SubjectMedicationRevision);

        /// <summary>
        /// Single shared instance, built the same way as SubjectMedication.ClassMetadata, with one
        /// entry for each of the 23 mapped columns.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance {
                get { return _instance; }
            }

            /// <summary>
            /// Only the first six entries pass true, matching the six NOT NULL columns; every
            /// Old/New entry and ChangeReason passes false.
            /// </summary>
            public PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime), false);
            public PropertyMetadata ActionIndex = new PropertyMetadata("ActionIndex", true, null, typeof(int), false);
            /// <summary>
            /// Length 1 matches the char(1) column behind ActionTaken.
            /// </summary>
            public PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof(string), false);
            public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
            public PropertyMetadata SubjectMedicationId = new PropertyMetadata("SubjectMedicationId", true, null, typeof(int), false);
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), false);
            /// <summary>
            /// The Old/New entries copy the type and length of SubjectMedication's metadata but not
            /// its required flag: MedicationId is true there, while OldMedicationId and
            /// NewMedicationId are false here.
            /// </summary>
            public PropertyMetadata OldMedicationId = new PropertyMetadata("OldMedicationId", false, null, typeof(int), false);
            public PropertyMetadata NewMedicationId = new PropertyMetadata("NewMedicationId", false, null, typeof(int), false);
            public PropertyMetadata OldBeginDate = new PropertyMetadata("OldBeginDate", false, null, typeof(DateTime), false);
            public PropertyMetadata NewBeginDate = new PropertyMetadata("NewBeginDate", false, null, typeof(DateTime), false);
            public PropertyMetadata OldEndDate = new PropertyMetadata("OldEndDate", false, null, typeof(DateTime), false);
            public PropertyMetadata NewEndDate = new PropertyMetadata("NewEndDate", false, null, typeof(DateTime), false);
            public PropertyMetadata OldDose = new PropertyMetadata("OldDose", false, null, typeof(double), false);
            public PropertyMetadata NewDose = new PropertyMetadata("NewDose", false, null, typeof(double), false);
            public PropertyMetadata OldTimesPerDay = new PropertyMetadata("OldTimesPerDay", false, null, typeof(int), false);
            public PropertyMetadata NewTimesPerDay = new PropertyMetadata("NewTimesPerDay", false, null, typeof(int), false);
            public PropertyMetadata OldAdministrationRouteId = new PropertyMetadata("OldAdministrationRouteId", false, null, typeof(int), false);
            public PropertyMetadata NewAdministrationRouteId = new PropertyMetadata("NewAdministrationRouteId", false, null, typeof(int), false);
            public PropertyMetadata OldIndication = new PropertyMetadata("OldIndication", false, 250, typeof(string), false);
            public PropertyMetadata NewIndication = new PropertyMetadata("NewIndication", false, 250, typeof(string), false);
            public PropertyMetadata OldNote = new PropertyMetadata("OldNote", false, 500, typeof(string), false);
            public PropertyMetadata NewNote = new PropertyMetadata("NewNote", false, 500, typeof(string), false);
            /// <summary>
            /// 3000 matches the varchar(3000) ChangeReason column, the longest text in either
            /// class.
            /// </summary>
            public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);
        }

        /// <summary>
        /// Computed on every read by passing ActionTaken to ChangeActionUtils.Convert; with no
        /// ColumnAttribute and no setter it is neither stored nor cached, so it always reflects the
        /// current ActionTaken.
        /// </summary>
        public ChangeAction ChangeAction
        {
            get { return ChangeActionUtils.Convert(ActionTaken); }
        }

        /// <summary>
        /// An auto-property with no ColumnAttribute: LINQ to SQL leaves it unmapped and setting it
        /// raises no change notification, so a loaded revision has a null Username until some code
        /// assigns it.
        /// </summary>
        public String Username { get; set; }
     
        /// <summary>
        /// Returns the shared ClassMetadata, so every revision exposes the same PropertyMetadata
        /// objects.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return _type;
        }


       
        /// <summary>
        /// The first six fields are non-nullable like their NOT NULL columns; every Old/New field
        /// is nullable even where the matching SubjectMedication field is not, such as _oldDose, so
        /// either side of a pair can be empty.
        /// </summary>
        private DateTime _actionDate;
        
        private int _actionIndex;
        
        private string _actionTaken;
        
        private int _userId;
        
        private int _subjectMedicationId;
        
        private int _subjectId;
        
        private int? _oldMedicationId;
        
        private int? _newMedicationId;
        
        private DateTime? _oldBeginDate;
        
        private DateTime? _newBeginDate;
        
        private DateTime? _oldEndDate;
        
        private DateTime? _newEndDate;
        
        private double? _oldDose;
        
        private double? _newDose;
        
        private int? _oldTimesPerDay;
        
        private int? _newTimesPerDay;
        
        private int? _oldAdministrationRouteId;
        
        private int? _newAdministrationRouteId;
        
        private string _oldIndication;
        
        private string _newIndication;
        
        private string _oldNote;
        
        private string _newNote;
        
        private string _changeReason;
        #region Loading/Creation
        /// <summary>
        /// No field here has an initializer, so a new revision starts with ActionDate at
        /// DateTime.MinValue, ids at 0 and strings null.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public SubjectMedicationRevision()
        {
        }

        /// <summary>
        /// Clears IsModified only; column values stay as they are.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
        /// <summary>
        /// Shallow copy through MemberwiseClone: no setter runs, no notification fires, and the
        /// copy keeps the same ActionDate and ActionIndex key.
        /// </summary>
        public SubjectMedicationRevision Clone()
        {
            SubjectMedicationRevision c = (SubjectMedicationRevision)MemberwiseClone();
            return c;
        }


        #endregion

        
        #region Columns



        
        /// <summary>
        /// First half of a composite primary key with ActionIndex; unlike ActionIndex it is not
        /// database-generated, so it must hold a value the datetime column accepts before insert,
        /// which the default DateTime.MinValue is not.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ActionDate", Storage="_actionDate", DbType="datetime NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public DateTime ActionDate
        {
			get { return this._actionDate; }
			set
			{
				if ((this._actionDate != value))
				{
										this.OnPropertyChanging("ActionDate");
					this._actionDate = value;
					this.OnPropertyChanged("ActionDate");
				}
			}
		}

		

        
        /// <summary>
        /// IDENTITY column and second half of the key; the database assigns it on insert and LINQ
        /// to SQL reads it back, so rows that share an ActionDate are told apart by ActionIndex.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ActionIndex", Storage="_actionIndex", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int ActionIndex
        {
			get { return this._actionIndex; }
			set
			{
				if ((this._actionIndex != value))
				{
										this.OnPropertyChanging("ActionIndex");
					this._actionIndex = value;
					this.OnPropertyChanged("ActionIndex");
				}
			}
		}

		

        
        /// <summary>
        /// A char(1) NOT NULL column holding the code that ChangeAction decodes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ActionTaken", Storage="_actionTaken", DbType="char(1) NOT NULL", CanBeNull=false)]
        public string ActionTaken
        {
			get { return this._actionTaken; }
			set
			{
			    // Normalized by StringUtils.TrimAndNullOutEmptyString before comparing, so the
			    // change check and the stored value both use the normalized form.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._actionTaken != value))
				{
										this.OnPropertyChanging("ActionTaken");
					this._actionTaken = value;
					this.OnPropertyChanged("ActionTaken");
				}
			}
		}

		

        
        /// <summary>
        /// Required int; left unset it stays 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="UserId", Storage="_userId", DbType="int NOT NULL", CanBeNull=false)]
        public int UserId
        {
			get { return this._userId; }
			set
			{
				if ((this._userId != value))
				{
										this.OnPropertyChanging("UserId");
					this._userId = value;
					this.OnPropertyChanged("UserId");
				}
			}
		}

		

        
        /// <summary>
        /// Has the same column name and type as SubjectMedication's identity key, but here it is a
        /// plain NOT NULL column without IsDbGenerated, so its value is whatever was assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectMedicationId", Storage="_subjectMedicationId", DbType="int NOT NULL", CanBeNull=false)]
        public int SubjectMedicationId
        {
			get { return this._subjectMedicationId; }
			set
			{
				if ((this._subjectMedicationId != value))
				{
										this.OnPropertyChanging("SubjectMedicationId");
					this._subjectMedicationId = value;
					this.OnPropertyChanged("SubjectMedicationId");
				}
			}
		}

		

        
        /// <summary>
        /// Same name and NOT NULL int type as SubjectMedication.SubjectId; not part of this table's
        /// key.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectId", Storage="_subjectId", DbType="int NOT NULL", CanBeNull=false)]
        public int SubjectId
        {
			get { return this._subjectId; }
			set
			{
				if ((this._subjectId != value))
				{
										this.OnPropertyChanging("SubjectId");
					this._subjectId = value;
					this.OnPropertyChanged("SubjectId");
				}
			}
		}

		

        
        /// <summary>
        /// int? compared with !=: null equals null and null differs from 0, so moving from null to
        /// 0 raises both notifications.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldMedicationId", Storage="_oldMedicationId", DbType="int")]
        public int? OldMedicationId
        {
			get { return this._oldMedicationId; }
			set
			{
				if ((this._oldMedicationId != value))
				{
										this.OnPropertyChanging("OldMedicationId");
					this._oldMedicationId = value;
					this.OnPropertyChanged("OldMedicationId");
				}
			}
		}

		

        
        /// <summary>
        /// Paired with OldMedicationId; each side is set and compared independently, so setting one
        /// never touches the other.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewMedicationId", Storage="_newMedicationId", DbType="int")]
        public int? NewMedicationId
        {
			get { return this._newMedicationId; }
			set
			{
				if ((this._newMedicationId != value))
				{
										this.OnPropertyChanging("NewMedicationId");
					this._newMedicationId = value;
					this.OnPropertyChanged("NewMedicationId");
				}
			}
		}

		

        
        /// <summary>
        /// Nullable here although BeginDate is non-nullable in SubjectMedication; null is stored as
        /// a database NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldBeginDate", Storage="_oldBeginDate", DbType="datetime")]
        public DateTime? OldBeginDate
        {
			get { return this._oldBeginDate; }
			set
			{
				if ((this._oldBeginDate != value))
				{
										this.OnPropertyChanging("OldBeginDate");
					this._oldBeginDate = value;
					this.OnPropertyChanged("OldBeginDate");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewBeginDate", Storage="_newBeginDate", DbType="datetime")]
        public DateTime? NewBeginDate
        {
			get { return this._newBeginDate; }
			set
			{
				if ((this._newBeginDate != value))
				{
										this.OnPropertyChanging("NewBeginDate");
					this._newBeginDate = value;
					this.OnPropertyChanged("NewBeginDate");
				}
			}
		}

		

        
        /// <summary>
        /// Nullable on both this side and in SubjectMedication.EndDate, so null can appear here
        /// either as a copied value or as an unset side.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldEndDate", Storage="_oldEndDate", DbType="datetime")]
        public DateTime? OldEndDate
        {
			get { return this._oldEndDate; }
			set
			{
				if ((this._oldEndDate != value))
				{
										this.OnPropertyChanging("OldEndDate");
					this._oldEndDate = value;
					this.OnPropertyChanged("OldEndDate");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewEndDate", Storage="_newEndDate", DbType="datetime")]
        public DateTime? NewEndDate
        {
			get { return this._newEndDate; }
			set
			{
				if ((this._newEndDate != value))
				{
										this.OnPropertyChanging("NewEndDate");
					this._newEndDate = value;
					this.OnPropertyChanged("NewEndDate");
				}
			}
		}

		

        
        /// <summary>
        /// double? mapped to decimal(11,3), the same precision as SubjectMedication.Dose; the
        /// setter compares the exact double, but the column cannot keep more than three decimals.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldDose", Storage="_oldDose", DbType="decimal(11,3)")]
        public double? OldDose
        {
			get { return this._oldDose; }
			set
			{
				if ((this._oldDose != value))
				{
										this.OnPropertyChanging("OldDose");
					this._oldDose = value;
					this.OnPropertyChanged("OldDose");
				}
			}
		}

		

        
        /// <summary>
        /// Same type and column precision as OldDose; two nulls compare equal, so clearing an
        /// already empty NewDose raises nothing.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewDose", Storage="_newDose", DbType="decimal(11,3)")]
        public double? NewDose
        {
			get { return this._newDose; }
			set
			{
				if ((this._newDose != value))
				{
										this.OnPropertyChanging("NewDose");
					this._newDose = value;
					this.OnPropertyChanged("NewDose");
				}
			}
		}

		

        
        /// <summary>
        /// Nullable here, although TimesPerDay is a required int in SubjectMedication.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldTimesPerDay", Storage="_oldTimesPerDay", DbType="int")]
        public int? OldTimesPerDay
        {
			get { return this._oldTimesPerDay; }
			set
			{
				if ((this._oldTimesPerDay != value))
				{
										this.OnPropertyChanging("OldTimesPerDay");
					this._oldTimesPerDay = value;
					this.OnPropertyChanged("OldTimesPerDay");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewTimesPerDay", Storage="_newTimesPerDay", DbType="int")]
        public int? NewTimesPerDay
        {
			get { return this._newTimesPerDay; }
			set
			{
				if ((this._newTimesPerDay != value))
				{
										this.OnPropertyChanging("NewTimesPerDay");
					this._newTimesPerDay = value;
					this.OnPropertyChanged("NewTimesPerDay");
				}
			}
		}

		

        
        /// <summary>
        /// Nullable on both sides, like AdministrationRouteId in SubjectMedication.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldAdministrationRouteId", Storage="_oldAdministrationRouteId", DbType="int")]
        public int? OldAdministrationRouteId
        {
			get { return this._oldAdministrationRouteId; }
			set
			{
				if ((this._oldAdministrationRouteId != value))
				{
										this.OnPropertyChanging("OldAdministrationRouteId");
					this._oldAdministrationRouteId = value;
					this.OnPropertyChanged("OldAdministrationRouteId");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewAdministrationRouteId", Storage="_newAdministrationRouteId", DbType="int")]
        public int? NewAdministrationRouteId
        {
			get { return this._newAdministrationRouteId; }
			set
			{
				if ((this._newAdministrationRouteId != value))
				{
										this.OnPropertyChanging("NewAdministrationRouteId");
					this._newAdministrationRouteId = value;
					this.OnPropertyChanged("NewAdministrationRouteId");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldIndication", Storage="_oldIndication", DbType="varchar(250)")]
        public string OldIndication
        {
			get { return this._oldIndication; }
			set
			{
			    // Normalized before comparing, as in SubjectMedication.Indication, with the same
			    // varchar(250) column size.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldIndication != value))
				{
										this.OnPropertyChanging("OldIndication");
					this._oldIndication = value;
					this.OnPropertyChanged("OldIndication");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewIndication", Storage="_newIndication", DbType="varchar(250)")]
        public string NewIndication
        {
			get { return this._newIndication; }
			set
			{
			    // The same normalization as OldIndication, so an incoming value that normalizes to
			    // what is stored raises no notification.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newIndication != value))
				{
										this.OnPropertyChanging("NewIndication");
					this._newIndication = value;
					this.OnPropertyChanged("NewIndication");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OldNote", Storage="_oldNote", DbType="varchar(500)")]
        public string OldNote
        {
			get { return this._oldNote; }
			set
			{
			    // varchar(500), the same size as SubjectMedication.Note, normalized before the
			    // comparison.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._oldNote != value))
				{
										this.OnPropertyChanging("OldNote");
					this._oldNote = value;
					this.OnPropertyChanged("OldNote");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="NewNote", Storage="_newNote", DbType="varchar(500)")]
        public string NewNote
        {
			get { return this._newNote; }
			set
			{
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._newNote != value))
				{
										this.OnPropertyChanging("NewNote");
					this._newNote = value;
					this.OnPropertyChanged("NewNote");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChangeReason", Storage="_changeReason", DbType="varchar(3000)")]
        public string ChangeReason
        {
			get { return this._changeReason; }
			set
			{
			    // Normalized like the other text columns; the varchar(3000) column is six times
			    // the Note length.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._changeReason != value))
				{
									    this.OnPropertyChanging("ChangeReason");
					this._changeReason = value;
					this.OnPropertyChanged("ChangeReason");
				}
			}
		}

        #endregion
    }
}
