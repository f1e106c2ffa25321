/*
 * Row entity for a follow-up status report with three required varchar columns, ReferenceId,
 * IntervalName and Status, mapped through LINQ to SQL ColumnAttribute and described by a shared
 * ClassMetadata singleton. Each setter first normalizes the string through StringUtils. It raises
 * OnPropertyChanging and OnPropertyChanged from PersistenceBase only when the normalized value
 * differs from the stored one. Reset clears IsModified, and Clone returns a shallow copy.
 */
#region

using System;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

#endregion

namespace CymeVik.Business.Reports
{
    public class FollowUpStatusReportRow : PersistenceBase {
		#region Private members
        private static readonly Type _type = typeof(FollowUpStatusReportRow);
		private string _referenceId;
		private string _intervalName;
		private string _status;
		#endregion

		#region Public members
		
		public class ClassMetadata
		{				
			public static ClassMetadata Instance { get { return _instance; } }
			/// <summary>
			/// The number in each PropertyMetadata equals the varchar length of the matching column
			/// below (105, 80, 18), so the two must be changed together.
			/// </summary>
			public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 105, typeof(string), false);
			public PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", true, 80, typeof(string), false);
			public PropertyMetadata Status = new PropertyMetadata("Status", true, 18, typeof(string), false);
			private ClassMetadata(){}
			private static readonly ClassMetadata _instance = new ClassMetadata();
		} 
		#endregion
		
		/// <summary>
		/// The empty setter discards any assignment, so every row returns the same ClassMetadata
		/// instance.
		/// </summary>
		public ClassMetadata Metadata { get { return ClassMetadata.Instance; } set {} }
		public override System.Type GetEntityType() { return _type; }

        #region Constructor

        [System.Diagnostics.DebuggerStepThrough]
        public FollowUpStatusReportRow()
		{
		}
		#endregion

		#region Public Methods

		public void Reset() {IsModified = false;}
		/// <summary>
		/// MemberwiseClone copies fields shallowly; the three declared fields are strings, so
		/// setting a property on the clone leaves the original's values unchanged.
		/// </summary>
		public FollowUpStatusReportRow Clone() { return (FollowUpStatusReportRow) MemberwiseClone();}
		#endregion
						
		#region Public Properties

		#region ReferenceId Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_referenceId", Name="ReferenceId", DbType="varchar(105) NOT NULL", CanBeNull=false)]
		public string ReferenceId
		{
			get { return _referenceId; }
			
			set
			{				
				// Normalizing before the comparison means an input that normalizes to the stored
				// value raises no change events.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_referenceId != value)
				{
					OnPropertyChanging("ReferenceId");
					_referenceId = value;
					OnPropertyChanged("ReferenceId");
				}
			}
		}
		#endregion
		
		#region IntervalName Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_intervalName", Name="IntervalName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string IntervalName
		{
			get { return _intervalName; }
			
			set
			{				
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_intervalName != value)
				{
					OnPropertyChanging("IntervalName");
					_intervalName = value;
					OnPropertyChanged("IntervalName");
				}
			}
		}
		#endregion
		
		#region Status Property
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_status", Name="Status", DbType="varchar(18) NOT NULL", CanBeNull=false)]
		public string Status
		{
			get { return _status; }
			
			set
			{				
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_status != value)
				{
					OnPropertyChanging("Status");
					_status = value;
					OnPropertyChanged("Status");
				}
			}
		}
		#endregion
		#endregion
			}
}
