/*
 * Maps one row of dbo.SubjectMedication through LINQ to SQL attributes, with one property per
 * column whose setter raises OnPropertyChanging and OnPropertyChanged only when the stored value
 * actually changes. A nested singleton, ClassMetadata, describes the same thirteen columns again
 * as PropertyMetadata entries, so metadata-driven code and the mapped properties share one set of
 * names. String columns are normalized through StringUtils before comparison, the primary key
 * comes from a database identity, and GlobalId gets a fresh Guid on each construction. Clone gives
 * a shallow copy and Reset only clears IsModified.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Serialization;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Binds the class to this table; only properties that carry a ColumnAttribute are mapped, so
    /// Metadata and GetEntityType take no part in persistence.
    /// </summary>
    [Table(Name = "dbo.SubjectMedication")]
    public class SubjectMedication : PersistenceBase
    {
        /// <summary>
        /// Computed once per type, so GetEntityType returns the same Type object each time; because
        /// it is declared here, it stays SubjectMedication even for a derived instance that does
        /// not override GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof (SubjectMedication);

        /// <summary>
        /// Holds one PropertyMetadata per mapped column; the private constructor and the static
        /// _instance mean only one instance exists, reached through Instance or through Metadata on
        /// any entity.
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
            /// The second argument is true exactly for the columns mapped NOT NULL below, and the
            /// third is the varchar length for string columns (250 for Indication, 500 for Note)
            /// and null otherwise; keep both in step with the ColumnAttribute when a column
            /// changes.
            /// </summary>
            public PropertyMetadata SubjectMedicationId = new PropertyMetadata("SubjectMedicationId", true, null, typeof(int), false);
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), false);
            public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, null, typeof(int), false);
            public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", true, null, typeof(DateTime), false);
            /// <summary>
            /// EndDate and AdministrationRouteId pass false because their columns allow NULL and
            /// their properties are nullable.
            /// </summary>
            public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, null, typeof(DateTime), false);
            public PropertyMetadata Dose = new PropertyMetadata("Dose", true, null, typeof(double), false);
            public PropertyMetadata TimesPerDay = new PropertyMetadata("TimesPerDay", true, null, typeof(int), false);
            public PropertyMetadata AdministrationRouteId = new PropertyMetadata("AdministrationRouteId", false, null, typeof(int), false);
            public PropertyMetadata Indication = new PropertyMetadata("Indication", false, 250, typeof(string), false);
            public PropertyMetadata Note = new PropertyMetadata("Note", false, 500, typeof(string), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }

      /// <summary>
      /// Every SubjectMedication hands out the same ClassMetadata, so its PropertyMetadata objects
      /// are shared across entities rather than held per instance.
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
        /// These are the fields named in each ColumnAttribute's Storage; LINQ to SQL reads and
        /// writes them directly when loading a row, so loading does not go through the setters and
        /// raises no change notifications.
        /// </summary>
        private int _subjectMedicationId;
        
        private int _subjectId;
        
        private int _medicationId;
        
        private DateTime _beginDate;
        
        /// <summary>
        /// Nullable because the EndDate column allows NULL; null round-trips as a database NULL.
        /// </summary>
        private DateTime? _endDate;
        
        private double _dose;
        
        private int _timesPerDay;
        
        private int? _administrationRouteId;
        
        private string _indication;
        
        private string _note;
        
        /// <summary>
        /// Assigned by Guid.NewGuid on each construction, so a new entity already has a GlobalId
        /// before it is saved; a loaded row overwrites it through Storage, and Clone copies it
        /// unchanged.
        /// </summary>
        private Guid _globalId=Guid.NewGuid();
        
        private int _lastUpdateUserId;
        
        private DateTime _lastUpdateDate;
        #region Loading/Creation
        /// <summary>
        /// Does no work itself; the field initializers run first, which is where GlobalId is
        /// filled. DebuggerStepThrough makes the debugger step over it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public SubjectMedication()
        {
        }

        /// <summary>
        /// Clears only IsModified; no column value is rolled back, so after Reset the object
        /// reports unmodified while keeping whatever values it had.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
        /// <summary>
        /// MemberwiseClone copies every field, including those declared in PersistenceBase, without
        /// running the constructor or any setter, so the copy keeps the same SubjectMedicationId
        /// and GlobalId and no change notifications fire.
        /// </summary>
        public SubjectMedication Clone()
        {
            SubjectMedication c = (SubjectMedication)MemberwiseClone();
            return c;
        }


        #endregion

        
        #region Columns



        
        /// <summary>
        /// IDENTITY together with IsDbGenerated means the database assigns this key on insert and
        /// LINQ to SQL writes it back afterwards; before the first save it holds 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="SubjectMedicationId", Storage="_subjectMedicationId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int SubjectMedicationId
        {
			get { return this._subjectMedicationId; }
			set
			{
				// Each setter in this class compares first and notifies only on a real change:
				// OnPropertyChanging runs before the field is written and OnPropertyChanged after,
				// so setting 5 over 5 raises nothing, while 5 to 6 raises both in that order.
				if ((this._subjectMedicationId != value))
				{
										this.OnPropertyChanging("SubjectMedicationId");
					this._subjectMedicationId = value;
					this.OnPropertyChanged("SubjectMedicationId");
				}
			}
		}

		

        
        /// <summary>
        /// A NOT NULL int with no initializer, so if it is never set it stays 0 and is written as
        /// 0.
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

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="MedicationId", Storage="_medicationId", DbType="int NOT NULL", CanBeNull=false)]
        public int MedicationId
        {
			get { return this._medicationId; }
			set
			{
				if ((this._medicationId != value))
				{
										this.OnPropertyChanging("MedicationId");
					this._medicationId = value;
					this.OnPropertyChanged("MedicationId");
				}
			}
		}

		

        
        /// <summary>
        /// A non-nullable DateTime defaults to DateTime.MinValue (year 1), which is earlier than
        /// the lowest value a SQL Server datetime column accepts (1753), so it needs a real date
        /// before saving.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="BeginDate", Storage="_beginDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public DateTime BeginDate
        {
			get { return this._beginDate; }
			set
			{
				if ((this._beginDate != value))
				{
										this.OnPropertyChanging("BeginDate");
					this._beginDate = value;
					this.OnPropertyChanged("BeginDate");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="EndDate", Storage="_endDate", DbType="datetime")]
        public DateTime? EndDate
        {
			get { return this._endDate; }
			set
			{
				// Comparison on DateTime? treats two nulls as equal and null versus a date as
				// different, so clearing an EndDate that is already null raises nothing.
				if ((this._endDate != value))
				{
										this.OnPropertyChanging("EndDate");
					this._endDate = value;
					this.OnPropertyChanged("EndDate");
				}
			}
		}

		

        
        /// <summary>
        /// The property is a double while the column is decimal(11,3), which holds up to eight
        /// digits before the point and three after; a dose of 12.5 round-trips exactly, but the
        /// column can keep no more than three decimals.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Dose", Storage="_dose", DbType="decimal(11,3) NOT NULL", CanBeNull=false)]
        public double Dose
        {
			get { return this._dose; }
			set
			{
				// Exact double comparison: a value that differs only beyond the third decimal
				// still counts as a change here and raises notifications, even though the column
				// keeps only three decimals.
				if ((this._dose != value))
				{
										this.OnPropertyChanging("Dose");
					this._dose = value;
					this.OnPropertyChanged("Dose");
				}
			}
		}

		

        
        /// <summary>
        /// Required like Dose; with no initializer it stays 0 unless set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="TimesPerDay", Storage="_timesPerDay", DbType="int NOT NULL", CanBeNull=false)]
        public int TimesPerDay
        {
			get { return this._timesPerDay; }
			set
			{
				if ((this._timesPerDay != value))
				{
										this.OnPropertyChanging("TimesPerDay");
					this._timesPerDay = value;
					this.OnPropertyChanged("TimesPerDay");
				}
			}
		}

		

        
        /// <summary>
        /// Nullable int matching the nullable column; changing null to 0 counts as a change because
        /// null and 0 differ under the lifted comparison.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="AdministrationRouteId", Storage="_administrationRouteId", DbType="int")]
        public int? AdministrationRouteId
        {
			get { return this._administrationRouteId; }
			set
			{
				if ((this._administrationRouteId != value))
				{
										this.OnPropertyChanging("AdministrationRouteId");
					this._administrationRouteId = value;
					this.OnPropertyChanged("AdministrationRouteId");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Indication", Storage="_indication", DbType="varchar(250)")]
        public string Indication
        {
			get { return this._indication; }
			set
			{
			    // The incoming value is normalized by StringUtils.TrimAndNullOutEmptyString before
			    // the comparison, so the check runs on the normalized form and assigning something
			    // that normalizes to the stored value raises nothing.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._indication != value))
				{
									    this.OnPropertyChanging("Indication");
					this._indication = value;
					this.OnPropertyChanged("Indication");
				}
			}
		}

		

        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="Note", Storage="_note", DbType="varchar(500)")]
        public string Note
        {
			get { return this._note; }
			set
			{
			    // Same normalization as Indication, here for a varchar(500) column.
			    value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._note != value))
				{
				      this.OnPropertyChanging("Note");
					this._note = value;
					this.OnPropertyChanged("Note");
				}
			}
		}

		

        
        /// <summary>
        /// Assigning over the Guid generated at construction raises notifications like any other
        /// change.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public Guid GlobalId
        {
			get { return this._globalId; }
			set
			{
				if ((this._globalId != value))
				{
										this.OnPropertyChanging("GlobalId");
					this._globalId = value;
					this.OnPropertyChanged("GlobalId");
				}
			}
		}

		

        
        /// <summary>
        /// The setter only records the value; nothing in this class fills LastUpdateUserId or
        /// LastUpdateDate on its own.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
        public int LastUpdateUserId
        {
			get { return this._lastUpdateUserId; }
			set
			{
				if ((this._lastUpdateUserId != value))
				{
										this.OnPropertyChanging("LastUpdateUserId");
					this._lastUpdateUserId = value;
					this.OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		

        
        /// <summary>
        /// Like BeginDate, this is a non-nullable DateTime whose default DateTime.MinValue lies
        /// below the datetime column's range, so it needs a real value before saving.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public DateTime LastUpdateDate
        {
			get { return this._lastUpdateDate; }
			set
			{
				if ((this._lastUpdateDate != value))
				{
										this.OnPropertyChanging("LastUpdateDate");
					this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
				}
			}
		}

        #endregion
    }
}
