/*
 * Maps one row of dbo.DataSetInterval to an object through LINQ to SQL attributes, linking a data
 * set id to two optional interval ids. Each column property writes its private storage field only
 * when the value differs, and wraps that write in the change notifications of PersistenceBase. The
 * database-generated row version decides whether the object counts as a row still to be inserted,
 * and MarkAsNew, Reset and Clone operate on that state. ClassMetadata exposes one shared
 * descriptor per mapped column.
 */
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.DataSets
{
	[Table(Name="dbo.DataSetInterval")]
	public class DataSetInterval : PersistenceBase
	{
		private int _dataSetIntervalId;
		private int _dataSetId;
		private int? _intervalId;
		private int? _outputIntervalId;

		private static readonly Type _type = typeof(DataSetInterval);

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public override Type GetEntityType()
		{
			return _type;
		}
	
		[System.Diagnostics.DebuggerStepThrough]
		public DataSetInterval()
		{
		}

		/// <summary>
		/// Returns true while no row version is held; because that column is database generated, a
		/// null value is what marks the object as a row still to be inserted.
		/// </summary>
		public bool IsInsert()
		{
			return (_rowVersion == null);
		}

		/// <summary>
		/// Clearing the row version makes IsInsert return true again, so the object is treated as a
		/// new row even if it was loaded earlier.
		/// </summary>
		public void MarkAsNew()
		{
			_rowVersion = null;
		}

		/// <summary>
		/// Clears only the modified flag kept by PersistenceBase; no column value changes.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}
	
		/// <summary>
		/// MemberwiseClone copies every field, including the row version reference, so the copy
		/// gives the same IsInsert result as the source.
		/// </summary>
		public DataSetInterval Clone()
		{
			var entity = (DataSetInterval)MemberwiseClone();
			return entity;
		}

		[Column(Name="DataSetIntervalId", Storage="_dataSetIntervalId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int DataSetIntervalId
		{
			get { return _dataSetIntervalId; }
			set
			{
				if (_dataSetIntervalId != value)
				{
					OnPropertyChanging("DataSetIntervalId");
					_dataSetIntervalId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("DataSetIntervalId");
				}
			}
		}

		[Column(Name="DataSetId", Storage="_dataSetId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetId
		{
			get { return _dataSetId; }
			set
			{
				if (_dataSetId != value)
				{
					OnPropertyChanging("DataSetId");
					_dataSetId = value;
					OnPropertyChanged("DataSetId");
				}
			}
		}

		[Column(Name="IntervalId", Storage="_intervalId", DbType="int")]
		public int? IntervalId
		{
			get { return _intervalId; }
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

		[Column(Name="OutputIntervalId", Storage="_outputIntervalId", DbType="int")]
		public int? OutputIntervalId
		{
			get { return _outputIntervalId; }
			set
			{
				if (_outputIntervalId != value)
				{
					OnPropertyChanging("OutputIntervalId");
					_outputIntervalId = value;
					OnPropertyChanged("OutputIntervalId");
				}
			}
		}

		/// <summary>
		/// Marked IsDbGenerated and IsVersion, so LINQ to SQL fills it from the timestamp column
		/// and uses it for optimistic concurrency checks; IsInsert reads null here as unsaved.
		/// </summary>
		[Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private System.Data.Linq. Binary _rowVersion;

		private void UpdateChildrensPrimaryKey()
		{
		}

		/// <summary>
		/// Singleton reached through Instance or the Metadata property, with a private constructor
		/// so no other instance exists; in each PropertyMetadata the boolean is true exactly for
		/// the NOT NULL columns, and the type is the column's CLR type.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }
			public PropertyMetadata DataSetIntervalId = new PropertyMetadata("DataSetIntervalId", true, null, typeof(int));
			public PropertyMetadata DataSetId = new PropertyMetadata("DataSetId", true, null, typeof(int));
			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int));
			public PropertyMetadata OutputIntervalId = new PropertyMetadata("OutputIntervalId", false, null, typeof(int));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(byte[]));

			private ClassMetadata()
			{
			}
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
	}
}
