/*
 * Represents one stored value of a chart item group, mapped to dbo.ChartItemGroupValue through
 * LINQ to SQL attributes. It holds the parent ChartItemGroupDefinition's id, a data set output
 * variable id, three optional ids and the value as a string. The constructor taking a
 * GroupByOutputVariableValue copies these from a grouping, and the parent's Equals later compares
 * Value against each grouping value's string form. The parent sets ChartItemGroupDefinitionId when
 * the row is added and whenever its own id changes through its property, and calls MarkAsNew,
 * Reset and Clone on each child.
 */
using System;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq.Expressions;

using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ChartItemGroupValue")]
	public class ChartItemGroupValue : PersistenceBase
	{
		/// <summary>
		/// Fields are assigned directly, so Value keeps exactly what ToString returned, without the
		/// Value setter's normalisation, and no change events fire. The id passed in is the
		/// parent's id at creation time.
		/// </summary>
		public ChartItemGroupValue(int chartItemGroupDefinitionId, GroupByOutputVariableValue value)
		{
			this._chartItemGroupDefinitionId = chartItemGroupDefinitionId;
			this._dataSetOutputVariableId = value.OutputVariable.DataSetOutputVariableId;
			// These three stay null when the grouping value carries null for them.
			this._variablePickListElementId = value.PickListElementId;
			this._recodedVariableValueId = value.RecodedVariableValueId;
			this._siteId = value.SiteId;
			this._value = value.Value.ToString();
		}
		#region Entity Metadata
		
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		//Holds the entity type for this instance
		static readonly Type _type = typeof(ChartItemGroupValue);

		public override System.Type GetEntityType()
		{
			return _type;
		}
		
		/// <summary>
		/// Shared singleton; the second PropertyMetadata argument is false exactly for the three
		/// columns declared as nullable int, and Value carries 256, the varchar(256) length.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			public PropertyMetadata ChartItemGroupValueId = new PropertyMetadata("ChartItemGroupValueId", true, null, typeof(int), false);
			public PropertyMetadata ChartItemGroupDefinitionId = new PropertyMetadata("ChartItemGroupDefinitionId", true, null, typeof(int), false);
			public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata("DataSetOutputVariableId", true, null, typeof(int), false);
			public PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", false, null, typeof(int), false);
			public PropertyMetadata RecodedVariableValueId = new PropertyMetadata("RecodedVariableValueId", false, null, typeof(int), false);
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", false, null, typeof(int), false);
			public PropertyMetadata Value = new PropertyMetadata("Value", true, 256, typeof(string), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);

			private ClassMetadata()
			{
			}
			
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		
		#endregion
		
		
		
		#region Private

		private int _chartItemGroupValueId;

		/// <summary>
		/// Foreign key to the parent definition, kept in step by the parent's add callback and its
		/// UpdateChildrensPrimaryKey.
		/// </summary>
		private int _chartItemGroupDefinitionId;

		private int _dataSetOutputVariableId;

		private Nullable<int> _variablePickListElementId;

		private Nullable<int> _recodedVariableValueId;

		private Nullable<int> _siteId;

		private string _value;

		/// <summary>
		/// Starts at DefaultRowVersion so a new row reports IsInsert until a stored version is set.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;

		#endregion
		
		/// <summary>
		/// Leaves every field at its default: ids 0, nullable ids null, Value null.
		/// </summary>
		[DebuggerStepThrough]
		public ChartItemGroupValue()
		{
		}
		
		/// <summary>
		/// Null or the default row version means the row has not been saved; the parent's remove
		/// callback uses this to decide whether to track the child for deletion.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}
		
		public void MarkAsNew()
		{
			_rowVersion = DefaultRowVersion; //Set the default version so IsInsert returns true
		}

		/// <summary>
		/// Only clears the modified flag; the parent's Reset calls this for each child.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// Copies every field, including ChartItemGroupValueId and RowVersion, so the clone reports
		/// the same IsInsert state as the original.
		/// </summary>
		public ChartItemGroupValue Clone()
		{
			return (ChartItemGroupValue) this.MemberwiseClone();
		}

		/// <summary>
		/// IsDbGenerated marks this as filled in by the database; neither constructor sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartItemGroupValueId", Storage="_chartItemGroupValueId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ChartItemGroupValueId
		{
			get
			{
				return this._chartItemGroupValueId;
			}
			set
			{
				if ((this._chartItemGroupValueId != value))
				{
					this.OnPropertyChanging("ChartItemGroupValueId");
					this._chartItemGroupValueId = value;
					this.OnPropertyChanged("ChartItemGroupValueId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ChartItemGroupDefinitionId", Storage="_chartItemGroupDefinitionId", DbType="int NOT NULL", CanBeNull=false)]
		public int ChartItemGroupDefinitionId
		{
			get
			{
				return this._chartItemGroupDefinitionId;
			}
			set
			{
				if ((this._chartItemGroupDefinitionId != value))
				{
					this.OnPropertyChanging("ChartItemGroupDefinitionId");
					this._chartItemGroupDefinitionId = value;
					this.OnPropertyChanged("ChartItemGroupDefinitionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="DataSetOutputVariableId", Storage="_dataSetOutputVariableId", DbType="int NOT NULL", CanBeNull=false)]
		public int DataSetOutputVariableId
		{
			get
			{
				return this._dataSetOutputVariableId;
			}
			set
			{
				if ((this._dataSetOutputVariableId != value))
				{
					this.OnPropertyChanging("DataSetOutputVariableId");
					this._dataSetOutputVariableId = value;
					this.OnPropertyChanged("DataSetOutputVariableId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="VariablePickListElementId", Storage="_variablePickListElementId", DbType="int")]
		public Nullable<int> VariablePickListElementId
		{
			get
			{
				return this._variablePickListElementId;
			}
			set
			{
				if ((this._variablePickListElementId != value))
				{
					this.OnPropertyChanging("VariablePickListElementId");
					this._variablePickListElementId = value;
					this.OnPropertyChanged("VariablePickListElementId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RecodedVariableValueId", Storage="_recodedVariableValueId", DbType="int")]
		public Nullable<int> RecodedVariableValueId
		{
			get
			{
				return this._recodedVariableValueId;
			}
			set
			{
				if ((this._recodedVariableValueId != value))
				{
					this.OnPropertyChanging("RecodedVariableValueId");
					this._recodedVariableValueId = value;
					this.OnPropertyChanged("RecodedVariableValueId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="SiteId", Storage="_siteId", DbType="int")]
		public Nullable<int> SiteId
		{
			get
			{
				return this._siteId;
			}
			set
			{
				if ((this._siteId != value))
				{
					this.OnPropertyChanging("SiteId");
					this._siteId = value;
					this.OnPropertyChanged("SiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Value", Storage="_value", DbType="varchar(256) NOT NULL", CanBeNull=false)]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				// Normalised through StringUtils.TrimAndNullOutEmptyString before comparison,
				// unlike the grouping constructor, which stores the ToString form unchanged for
				// the parent's Equals to match against.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._value != value))
				{
					this.OnPropertyChanging("Value");
					this._value = value;
					this.OnPropertyChanged("Value");
				}
			}
		}
		
		/// <summary>
		/// IsVersion makes this the concurrency token LINQ to SQL checks on update; null or
		/// DefaultRowVersion makes IsInsert return true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}

            set
			{
				if ((_rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}
	}
}
#pragma warning restore 1591
