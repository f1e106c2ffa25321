using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// Persisted link between an interval and a custom entity definition (the reconciliation list
	/// of an interval). The two ids together form the key; dbo.IntervalCustomEntityDefinitionInsert
	/// and ...Delete write it.
	/// </summary>
	[Table(Name = "dbo.IntervalCustomEntityDefinition")]
	public class IntervalCustomEntityDefinition : PersistenceBase
	{
		private static readonly Type _type = typeof(IntervalCustomEntityDefinition);

		private int _intervalId;
		private int _customEntityDefinitionId;

		public override Type GetEntityType()
		{
			return _type;
		}

		[Column(Storage = "_intervalId", Name = "IntervalId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int IntervalId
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

		[Column(Storage = "_customEntityDefinitionId", Name = "CustomEntityDefinitionId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
		public int CustomEntityDefinitionId
		{
			get { return _customEntityDefinitionId; }
			set
			{
				if (_customEntityDefinitionId != value)
				{
					OnPropertyChanging("CustomEntityDefinitionId");
					_customEntityDefinitionId = value;
					OnPropertyChanged("CustomEntityDefinitionId");
				}
			}
		}
	}
}
