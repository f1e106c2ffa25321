/*
 * Describes one row of dbo.IntervalVariableGroup for LINQ to SQL, keyed by the pair IntervalId and
 * VariableGroupId. Each setter raises the base class's changing and changed notifications, but
 * only when the value differs. LINQ to SQL fills the private fields directly through the Storage
 * names when it loads rows, so loading raises no notifications. A shared ClassMetadata singleton
 * holds one PropertyMetadata descriptor per mapped column. IsInsert tells a new entity from a
 * loaded one by the default value still left in _lastUpdateDate.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Entities;
using CymeVik;
using CymeVik.Data.Core;

namespace CymeVik.Business.Intervals
{
	[Table(Name="dbo.IntervalVariableGroup")]
	public class IntervalVariableGroup : PersistenceBase
	{

        #region Static Metadata Helpers

        #region ClassMetadata Class

        /// <summary>
        /// Every entity shares the one instance reached through Instance. Its descriptors are
        /// public fields, so reassigning one changes it for all entities. UserGroupId is the only
        /// descriptor built with false as its second argument, matching the only nullable column.
        /// </summary>
        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(int));
            public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int));
            public PropertyMetadata UserGroupId = new PropertyMetadata("UserGroupId", false, null, typeof(int));
            public PropertyMetadata AllowSubjectsToEnterData = new PropertyMetadata("AllowSubjectsToEnterData", true, null, typeof(bool));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            #region ClassMetadata LastUpdateDatePropertyMetadata Field
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
            #endregion



            private static readonly ClassMetadata _instance = new ClassMetadata();
        }

        #endregion // ClassMetadata

        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        #endregion

		public override System.Type GetEntityType()
		{
			return _type;
		}

		private static readonly System.Type _type = typeof(IntervalVariableGroup);

		#region Foreign Keys

		private int _intervalId;
		private int _variableGroupId;
		private System.Nullable<int> _userGroupId;
		private bool _allowSubjectsToEnterData;
		private int _lastUpdateUserId;
		private System.DateTime _lastUpdateDate;

		#endregion // Foreign Keys



		[DebuggerStepThrough]
		public IntervalVariableGroup()
		{
		}

        /// <summary>
        /// Clears only the modified flag and leaves every field value as it is.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        public IntervalVariableGroup Clone()
        {
           // The fields declared here are all value types, so the shallow copy gives the clone
           // independent values. Any reference fields in PersistenceBase are shared with the
           // original.
           IntervalVariableGroup clone  = (IntervalVariableGroup)this.MemberwiseClone();

            return clone;
        }

        /// <summary>
        /// The key is not generated, so a row read from the database is told by its LastUpdateDate;
        /// a new one still holds the default (at most the SQL datetime minimum).
        /// </summary>
        public bool IsInsert()
        {
            // A new entity holds default(DateTime), which lies below SqlDateTime.MinValue, so the
            // test returns true. A loaded row has a date at or above that minimum and returns
            // false, except one stored exactly at the minimum, which <= still counts as an insert.
            return _lastUpdateDate <= System.Data.SqlTypes.SqlDateTime.MinValue.Value;
        }

		/// <summary>
		/// IntervalId and VariableGroupId together form the composite key and neither is
		/// database-generated, so both must be set before insert.
		/// </summary>
		[Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int IntervalId
		{
            get
            {
                return _intervalId;
            }
			set
			{
                if (_intervalId != value)
				{
					OnPropertyChanging("IntervalId");
                    _intervalId = value;
					OnPropertyChanged("IntervalId");
				}
			}
		}

		[Column(Name="VariableGroupId", Storage="_variableGroupId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int VariableGroupId
		{
            get
            {
                return _variableGroupId;
            }
			set
			{
                if (_variableGroupId != value)
				{
					OnPropertyChanging("VariableGroupId");
                    _variableGroupId = value;
					OnPropertyChanged("VariableGroupId");
				}
			}
		}

		[Column(Name="UserGroupId", Storage="_userGroupId", DbType="int")]
		public int? UserGroupId
		{
            get
            {
                return _userGroupId;
            }
			set
			{
                // With int? operands, null against a number compares unequal and two nulls compare
                // equal, so assigning null over null raises no notification.
                if (_userGroupId != value)
				{
					OnPropertyChanging("UserGroupId");
                    _userGroupId = value;
					OnPropertyChanged("UserGroupId");
				}
			}
		}

		/// <summary>
		/// The flag lives in a tinyint column rather than bit, so the mapping converts between bool
		/// and that numeric value.
		/// </summary>
		[Column(Name="AllowSubjectsToEnterData", Storage="_allowSubjectsToEnterData", DbType="tinyint NOT NULL", CanBeNull=false)]
		public bool AllowSubjectsToEnterData
		{
            get
            {
                return _allowSubjectsToEnterData;
            }
			set
			{
                if (_allowSubjectsToEnterData != value)
				{
					OnPropertyChanging("AllowSubjectsToEnterData");
                    _allowSubjectsToEnterData = value;
					OnPropertyChanged("AllowSubjectsToEnterData");
				}
			}
		}

		[Column(Name="LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
		public int LastUpdateUserId
		{
            get
            {
                return _lastUpdateUserId;
            }
			set
			{
                if (_lastUpdateUserId != value)
				{
					OnPropertyChanging("LastUpdateUserId");
                    _lastUpdateUserId = value;
					OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		/// <summary>
		/// IsInsert reads this field, so a new row keeps counting as an insert until it is given a
		/// real date.
		/// </summary>
		[Column(Name="LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
		public System.DateTime LastUpdateDate
		{
            get
            {
                return _lastUpdateDate;
            }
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

        private void UpdateChildrensPrimaryKey()
        {
        }
    }
}
