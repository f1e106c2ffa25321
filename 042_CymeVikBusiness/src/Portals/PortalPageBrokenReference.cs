/*
 * Maps one row of dbo.PortalPageBrokenReference for LINQ to SQL. A row holds a page id and a row
 * index, which together identify it, and the page code that page refers to. Setters raise the base
 * class's changing and changed notifications only when a value really changes. The RowVersion
 * timestamp decides whether the row is treated as new or existing. A nested singleton carries
 * per-property metadata.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;

namespace CymeVik.Business.Portals
{
	[Table(Name="dbo.PortalPageBrokenReference")]
	public class PortalPageBrokenReference : PersistenceBase
	{
		[DebuggerStepThrough]
		public PortalPageBrokenReference()
		{
		}

		public ClassMetadata Metadata{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}

		#region Persistence and Clone

		/// <summary>
		/// A row counts as new while its row version is null or still the default it starts with.
		/// Once the database has supplied a timestamp, it counts as an update.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}

		/// <summary>
		/// Puts the default version back so that IsInsert reports true again.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion;
		}
		/// <summary>
		/// Clears only the modified flag and leaves field values as they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Shallow copy: the clone keeps the key values and shares the same Binary row-version
		/// instance, so it still counts as the same stored row until MarkAsNew is called.
		/// </summary>
		public PortalPageBrokenReference Clone()
		{
			var clone = (PortalPageBrokenReference)MemberwiseClone();
			return clone;
		}
		#endregion

		#region Table Implementation

		private int _portalPageId;
		private int _rowIndex;
		private string _referencedPortalPageCode;
		private Binary _rowVersion = DefaultRowVersion;

		private static readonly Type _type = typeof(PortalPageBrokenReference);

		/// <summary>
		/// PortalPageId and RowIndex together form the composite primary key, so one page can hold
		/// several broken-reference rows.
		/// </summary>
		[Column(Name="PortalPageId", Storage="_portalPageId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int PortalPageId
		{
			get { return _portalPageId; }
			set
			{
				if (_portalPageId != value)
				{
					OnPropertyChanging("PortalPageId");
					_portalPageId = value;
					OnPropertyChanged("PortalPageId");
				}
			}
		}

		[Column(Name="RowIndex", Storage="_rowIndex", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
		public int RowIndex
		{
			get { return _rowIndex; }
			set
			{
				if (_rowIndex != value)
				{
					OnPropertyChanging("RowIndex");
					_rowIndex = value;
					OnPropertyChanged("RowIndex");
				}
			}
		}

		[Column(Name="ReferencedPortalPageCode", Storage="_referencedPortalPageCode", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ReferencedPortalPageCode
		{
			get { return _referencedPortalPageCode; }
			set
			{
				// The incoming value is normalized before the comparison, so assigning the same
				// code with surrounding spaces raises no change events.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_referencedPortalPageCode != value)
				{
					OnPropertyChanging("ReferencedPortalPageCode");
					_referencedPortalPageCode = value;
					OnPropertyChanged("ReferencedPortalPageCode");
				}
			}
		}

		/// <summary>
		/// A database-generated timestamp that LINQ to SQL uses as the version column for
		/// optimistic concurrency checks on update.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get { return _rowVersion; }
			set
			{
				if (_rowVersion != value)
				{
					OnPropertyChanging("RowVersion");
					_rowVersion = value;
					OnPropertyChanged("RowVersion");
				}
			}
		}
		
		#endregion
	
		#region Metadata

		public class ClassMetadata
		{
			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata PortalPageId = new PropertyMetadata("PortalPageId", true, (int?)null, typeof(int), false);
			public PropertyMetadata RowIndex = new PropertyMetadata("RowIndex", true, (int?)null, typeof(int), false);
			/// <summary>
			/// The 80 matches the varchar(80) length of the ReferencedPortalPageCode column.
			/// </summary>
			public PropertyMetadata ReferencedPortalPageCode = new PropertyMetadata("ReferencedPortalPageCode", true, 80, typeof(string), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, (int?)null, typeof(Binary), false);

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		#endregion
	}
}
