/*
 * Holds one row of a subjects-due report: a reference id, site name, interval name and an optional
 * count of days overdue, mapped to columns through LINQ to SQL attributes. Each string setter
 * passes its input through StringUtils.TrimAndNullOutEmptyString and raises the inherited changing
 * and changed notices only when the stored value differs. A nested singleton ClassMetadata
 * describes the same four properties. Clone and Reset act on the inherited state as well as these
 * fields.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
    public class SubjectsDueReportRow : PersistenceBase
    {
        /// <summary>
        /// Returned by GetEntityType for every row of this type.
        /// </summary>
        private static readonly Type _type = typeof(SubjectsDueReportRow);

        #region Property Name Constants

        #endregion

        #region Private Fields
		private string _referenceId;
		private string _siteName;
		private string _intervalName;
		private System.Nullable<int> _daysOverDue;



        #endregion

        #region Association Fields

        #endregion

        #region ClassMetadata Definition
        /// <summary>
        /// Singleton description of the mapped properties: the private constructor plus the static
        /// _instance mean Instance always returns the same object.
        /// </summary>
        public class ClassMetadata
        {
            #region Properties
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            #endregion

            #region Ctor
            private ClassMetadata()
            {
            }
            #endregion

            #region Property Metadata
            /// <summary>
            /// The length 80 matches the varchar(80) columns below; DaysOverDue passes null there
            /// since it is an int.
            /// </summary>
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string));
			public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string));
			public PropertyMetadata DaysOverDue = new PropertyMetadata("DaysOverDue", false, null, typeof(int));

            #endregion

            #region Static Fields
            private static readonly ClassMetadata _instance = new ClassMetadata();
            #endregion
        }

        #endregion

        #region Ctor
        [System.Diagnostics.DebuggerStepThrough]
        public SubjectsDueReportRow()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter ignores assignments, so every row reports the same shared ClassMetadata
        /// instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
            set
            {
            }
        }

        #endregion

        #region Public Methods
        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// Clears only the inherited IsModified flag and leaves all field values as they are.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        public SubjectsDueReportRow Clone()
        {
            SubjectsDueReportRow subjectsDueReportRowClone = new SubjectsDueReportRow();
            // MemberwiseClone makes a shallow copy of every field, including the base class's. The
            // strings and the nullable int here are immutable, so changing the copy's values does
            // not affect the original.
            subjectsDueReportRowClone = (SubjectsDueReportRow)this.MemberwiseClone();
            return subjectsDueReportRowClone;
        }


        #endregion

        #region Private Methods


        private void UpdateChildrensPrimaryKey()
        {
        }
        #endregion


        #region Mapped Properties

        /// <summary>
        /// Because Storage names the field, LINQ to SQL writes _referenceId directly when it loads
        /// a row, bypassing the setter's normalization and notifications.
        /// </summary>
        [Column(Name = "ReferenceId", Storage = "_referenceId", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string ReferenceId
        {
            get
            {
                return this._referenceId;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                // The comparison uses the normalized value, so assigning text that normalizes to
                // the current value raises no notices.
                if ((this._referenceId != value))
                {
                    // Changing fires while the old value is still stored and changed fires after
                    // the new one is in place, so listeners can see both.
                    this.OnPropertyChanging("ReferenceId");
                    this._referenceId = value;
                    this.OnPropertyChanged("ReferenceId");
                }
            }
        }

        [Column(Name = "SiteName", Storage = "_siteName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string SiteName
        {
            get
            {
                return this._siteName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._siteName != value))
                {
                    this.OnPropertyChanging("SiteName");
                    this._siteName = value;
                    this.OnPropertyChanged("SiteName");
                }
            }
        }

        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName
        {
            get
            {
                return this._intervalName;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._intervalName != value))
                {
                    this.OnPropertyChanging("IntervalName");
                    this._intervalName = value;
                    this.OnPropertyChanged("IntervalName");
                }
            }
        }

        [Column(Name = "DaysOverDue", Storage = "_daysOverDue", DbType = "int")]
        public System.Nullable<int> DaysOverDue
        {
            get
            {
                return this._daysOverDue;
            }
            set
            {
                // The lifted != treats two nulls as equal. Setting null over null raises nothing,
                // while null to 3 or 3 to null raises both notices.
                if ((this._daysOverDue != value))
                {
                    this.OnPropertyChanging("DaysOverDue");
                    this._daysOverDue = value;
                    this.OnPropertyChanged("DaysOverDue");
                }
            }
        }



        #endregion

    }


    }
