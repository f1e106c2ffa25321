/*
 * Maps one four-column row to a LINQ to SQL entity: an int page number, an optional 80-character
 * group name, a required 80-character interval name and an int inclusion value. Each setter
 * normalizes strings first and returns early on an equal value. Otherwise it wraps the field write
 * in OnPropertyChanging and OnPropertyChanged from PersistenceBase. A nested ClassMetadata
 * singleton restates the same columns, while Reset and Clone handle the modified flag and copying.
 */
using System;
using CymeVik.Common.Core.Entities;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using System.Data.Linq;
using CymeVik.Common.Business.Emailing;
using CymeVik.Business.Data.Daos;
using System.Diagnostics;
using CymeVik.Common.Business.Password;
using CymeVik.Common.Core;
using CymeVik.Business.Authentication.Password.Forgot;
using System.Data;

namespace CymeVik.Business.Reports
{
    public class ProjectSetupSummaryDataCollectionScheduleRow : PersistenceBase
    {

        private static readonly System.Type _type = typeof(ProjectSetupSummaryDataCollectionScheduleRow);

        #region " Metadata "

        /// <summary>
        /// Lists the same four columns as the Column attributes below; the second argument is true
        /// exactly where a column is NOT NULL, and the third is the varchar length for strings and
        /// null for the int columns.
        /// </summary>
        public class ClassMetadata
        {

            public static ClassMetadata Instance { get { return _instance; } }

            public PropertyMetadata PageNumber = new PropertyMetadata("PageNumber", true, null, typeof(Int32));
            public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", false, 80, typeof(String));
            public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(String));
            public PropertyMetadata IsIncluded = new PropertyMetadata("IsIncluded", true, null, typeof(Int32));

            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();

        }


        /// <summary>
        /// Every row returns the one shared ClassMetadata instance; the setter is empty, so
        /// assigning Metadata changes nothing.
        /// </summary>
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
            set { }
        }

        #endregion " Metadata "

        #region " Constructors "
        
        [DebuggerStepThrough]
        public ProjectSetupSummaryDataCollectionScheduleRow()
        {
        }
        
        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion

        #region " Flow Controls "

        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of all instance fields, base-class ones included,
        /// without running setters or raising change notifications; the columns here are ints and
        /// strings, so the copies share no mutable column state.
        /// </summary>
        public ProjectSetupSummaryDataCollectionScheduleRow Clone()
        {

            ProjectSetupSummaryDataCollectionScheduleRow clone = (ProjectSetupSummaryDataCollectionScheduleRow)this.MemberwiseClone();

            return clone;

        }

        #endregion

        #region " Column Definitions "

        private int _pageNumber;
        		    
        /// <summary>
        /// Storage names the backing field, so LINQ to SQL writes _pageNumber directly when loading
        /// rows, and the setter's check and notifications do not run.
        /// </summary>
        [Column(Name = "PageNumber", Storage = "_pageNumber", DbType = "int NOT NULL", CanBeNull = false)]
        public int PageNumber
        {

            get
            {
                return _pageNumber;
            }

            set
            {

                // Setting the value already held, such as 3 when PageNumber is 3, returns without
                // either notification.
                if (_pageNumber != value)
                {

                    OnPropertyChanging("PageNumber");

                    _pageNumber = value;

                    OnPropertyChanged("PageNumber");

                }
            }
        }

        private string _variableGroupName;
        		    
        [Column(Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80)", CanBeNull = true)]
        public string VariableGroupName
        {

            get
            {
                return _variableGroupName;
            }

            set
            {

                // Normalization happens before the comparison, so both the inequality test and the
                // stored field use the normalized string; input that normalizes to the current
                // value raises no notifications.
                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_variableGroupName != value)
                {

                    OnPropertyChanging("VariableGroupName");

                    _variableGroupName = value;

                    OnPropertyChanged("VariableGroupName");

                }
            }
        }

        private string _intervalName;
        		    
        [Column(Name = "IntervalName", Storage = "_intervalName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string IntervalName
        {

            get
            {
                return _intervalName;
            }

            set
            {

                value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);

                if (_intervalName != value)
                {

                    OnPropertyChanging("IntervalName");

                    _intervalName = value;

                    OnPropertyChanged("IntervalName");

                }
            }
        }

        private int _isIncluded;
        		    
        /// <summary>
        /// Held as an int rather than a bool, and the setter stores any int value without a range
        /// check.
        /// </summary>
        [Column(Name = "IsIncluded", Storage = "_isIncluded", DbType = "int NOT NULL", CanBeNull = false)]
        public int IsIncluded
        {

            get
            {
                return _isIncluded;
            }

            set
            {

                if (_isIncluded != value)
                {

                    OnPropertyChanging("IsIncluded");

                    _isIncluded = value;

                    OnPropertyChanged("IsIncluded");

                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {

            
        }

        #endregion

    }

}
