/*
 * Maps one element of a recoded value to the dbo.RecodedVariableValueElement table. An element has
 * two required keys, the owning recoded value and the output variable, which the owner sets when
 * the element is added or when the owner's IDs change. Its optional fields are a pick-list element
 * ID and a begin and end value. Every setter raises changing and changed events only when the
 * value really differs. RowVersion works the same way as in the owner, deciding whether the row is
 * a new insert.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
	[Table( Name = "dbo.RecodedVariableValueElement" )]
	public class RecodedVariableValueElement : PersistenceBase
	{
		[DebuggerStepThrough]
		public RecodedVariableValueElement()
		{
		}

		#region Properties

		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}

		private int _recodedVariableValueElementId;
		[Column( Name = "RecodedVariableValueElementId", Storage = "_recodedVariableValueElementId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
		public int RecodedVariableValueElementId
		{
			get
			{
				return _recodedVariableValueElementId;
			}
			set
			{
				if ( _recodedVariableValueElementId != value )
				{
					OnPropertyChanging( "RecodedVariableValueElementId" );
					_recodedVariableValueElementId = value;
					OnPropertyChanged( "RecodedVariableValueElementId" );
				}
			}
		}

		private int _recodedVariableValueId;
		/// <summary>
		/// Set by the owning RecodedVariableValue when the element is added to its list, and again
		/// whenever the owner's ID changes.
		/// </summary>
		[Column( Name = "RecodedVariableValueId", Storage = "_recodedVariableValueId", DbType = "int NOT NULL", CanBeNull = false )]
		public int RecodedVariableValueId
		{
			get
			{
				return _recodedVariableValueId;
			}
			set
			{
				if ( _recodedVariableValueId != value )
				{
					OnPropertyChanging( "RecodedVariableValueId" );
					_recodedVariableValueId = value;
					OnPropertyChanged( "RecodedVariableValueId" );
				}
			}
		}

		private int _dataSetOutputVariableId;
		/// <summary>
		/// Copied from the owner on add and on every change of the owner's DataSetOutputVariableId.
		/// </summary>
		[Column( Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false )]
		public int DataSetOutputVariableId
		{
			get
			{
				return _dataSetOutputVariableId;
			}
			set
			{
				if ( _dataSetOutputVariableId != value )
				{
					OnPropertyChanging( "DataSetOutputVariableId" );
					_dataSetOutputVariableId = value;
					OnPropertyChanged( "DataSetOutputVariableId" );
				}
			}
		}

		private int? _variablePickListElementId;
		[Column( Name = "VariablePickListElementId", Storage = "_variablePickListElementId", DbType = "int" )]
		public int? VariablePickListElementId
		{
			get
			{
				return _variablePickListElementId;
			}
			set
			{
				if ( _variablePickListElementId != value )
				{
					OnPropertyChanging( "VariablePickListElementId" );
					_variablePickListElementId = value;
					OnPropertyChanged( "VariablePickListElementId" );
				}
			}
		}

		private double? _beginValue;
		/// <summary>
		/// Nullable, like EndValue; a null is stored as is and skips truncation.
		/// </summary>
		[Column( Name = "BeginValue", Storage = "_beginValue", DbType = "decimal" )]
		public double? BeginValue
		{
			get
			{
				return _beginValue;
			}
			set
			{
				if ( _beginValue != value )
				{
					OnPropertyChanging( "BeginValue" );
					_beginValue = value;
					OnPropertyChanged( "BeginValue" );
					// Truncation happens after PropertyChanged is raised, so a handler reading
					// BeginValue during that event still sees the untruncated number. The rounded
					// value is written to the field directly, with no second event.
					OnBeginValueChanged();
				}
			}
		}

		private double? _endValue;
		[Column( Name = "EndValue", Storage = "_endValue", DbType = "decimal" )]
		public double? EndValue
		{
			get
			{
				return _endValue;
			}
			set
			{
				if ( _endValue != value )
				{
					OnPropertyChanging( "EndValue" );
					_endValue = value;
					OnPropertyChanged( "EndValue" );
					// Same order as BeginValue: the change event first, then MathUtils.Truncate
					// with 3 writes straight to the field.
					OnEndValueChanged();
				}
			}
		}

		private Binary _rowVersion = DefaultRowVersion;
		[Column( Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false )]
		public Binary RowVersion
		{
			get
			{
				return _rowVersion;
			}
			set
			{
				if ( _rowVersion != value )
				{
					OnPropertyChanging( "RowVersion" );
					_rowVersion = value;
					OnPropertyChanged( "RowVersion" );
				}
			}
		}

		#endregion

		private void OnBeginValueChanged()
		{
			if ( _beginValue.HasValue )
			{
				_beginValue = MathUtils.Truncate( _beginValue.Value, 3 );
			}
		}

		private void OnEndValueChanged()
		{
			if ( _endValue.HasValue )
			{
				_endValue = MathUtils.Truncate( _endValue.Value, 3 );
			}
		}

		/// <summary>
		/// Also true after MarkAsNew, because it resets RowVersion to DefaultRowVersion.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null ||
			       _rowVersion == DefaultRowVersion;
		}

		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion;
		}

		public void Reset()
		{
			IsModified = false;
		}

		public RecodedVariableValueElement Clone()
		{
			// A field-by-field copy that keeps every ID and key, so the owner's add callback is
			// what sets the clone's keys.
			return ( RecodedVariableValueElement ) MemberwiseClone();
		}

		public class ClassMetadata
		{
			private ClassMetadata() { }
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			/// <summary>
			/// The second argument is false only for the three nullable columns below, matching
			/// their CanBeNull mapping.
			/// </summary>
			public PropertyMetadata RecodedVariableValueElementId = new PropertyMetadata( "RecodedVariableValueElementId", true, null, typeof( int ), false );
			public PropertyMetadata RecodedVariableValueId = new PropertyMetadata( "RecodedVariableValueId", true, null, typeof( int ), false );
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata( "DataSetOutputVariableId", true, null, typeof( int ), false );
			public PropertyMetadata VariablePickListElementId = new PropertyMetadata( "VariablePickListElementId", false, null, typeof( int ), false );
			public PropertyMetadata BeginValue = new PropertyMetadata( "BeginValue", false, null, typeof( double ), false );
			public PropertyMetadata EndValue = new PropertyMetadata( "EndValue", false, null, typeof( double ), false );
			public PropertyMetadata RowVersion = new PropertyMetadata( "RowVersion", true, null, typeof( Binary ), false );

		}

		public override Type GetEntityType()
		{
			return _type;
		}

		private static readonly Type _type = typeof( RecodedVariableValueElement );
	}
}
