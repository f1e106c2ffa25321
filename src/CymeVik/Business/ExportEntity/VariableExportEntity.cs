/*
 * Represents a variable as a node in an export tree and also exposes it through IVariable. The
 * first constructor builds the node from stored variable data, and the copy constructor places an
 * existing node on a specific interval. When a leaf node is added to an export set, removed from
 * it or initialized against it, the base handling runs first. The node then keeps its selected
 * mark in step with the set's variable entries, which are keyed by entity id, interval and
 * category. The IVariable members answer from the fields held here or from the base node's values.
 */
using System;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ExportEntity
{
	public sealed class VariableExportEntity : IntervalExportEntity, IVariable
	{
		/// <summary>
		/// Backs both VariableGroupEntityId and VariableGroupId, so the two always report the same
		/// group.
		/// </summary>
		private readonly int _variableGroupEntityId;
		private readonly VariableType _variableType;
		private VariableExpression _variableExpression;
		private readonly bool _includeMissingValuesForExpression;


		/// <summary>
		/// The node key pairs entityId with EntityType.Variable and the category. The displayed
		/// name joins both names, so "Age" with export name "AGE_1" gives "Age [AGE_1]". The
		/// variable type's IsRecodeable flag is passed to the base as the node's recodeable
		/// setting.
		/// </summary>
		public VariableExportEntity(int entityId,
			int variableGroupEntityId, 
			string name, 
			string dataExportName,
			short displayOrder,
			bool isActive,
			VariableGroupCategory category,
			VariableType variableType,
			bool includeMissingValuesForExpression)
			:base(new ExportEntityNodeKey(entityId, EntityType.Variable, category), 
			name + " [" + dataExportName+ "]", dataExportName, displayOrder, isActive, variableType.IsRecodeable, true)
		{
			_variableGroupEntityId = variableGroupEntityId;
			_variableType = variableType;
			_includeMissingValuesForExpression = includeMissingValuesForExpression;
		}

		/// <summary>
		/// Copies a variable entity onto a specific interval, sharing its type, group and
		/// expression.
		/// </summary>
		public VariableExportEntity(VariableExportEntity exportEntity, SqlInt32 intervalId, bool isFixed,
			string intervalName, short displayOrder, bool isSelectable)
			:base(exportEntity, intervalId, isFixed, intervalName, displayOrder, isSelectable)
		{
			// The type, group, expression and missing-value flag come from the source node, so the
			// copy answers IVariable the same way as the source.
			_variableGroupEntityId = exportEntity.VariableGroupEntityId;
			_variableType = exportEntity._variableType;
			_variableExpression = exportEntity._variableExpression;
			_includeMissingValuesForExpression = exportEntity._includeMissingValuesForExpression;
		}

		public int VariableGroupEntityId 
		{ 
			get
			{
				return _variableGroupEntityId;
			}
		}

		public string VariableName 
		{ 
			get
			{
				return this.Name;				
			}
		}

		#region TreeNode methods

		public override void AddToSet(IExportEntitySet set)
		{
			base.AddToSet(set);
			// Only leaf entities join or leave the export set; entities with children rely on the
			// base handling.
			if(this.Children.Count == 0)
			{
				SetIsSelected(true);
				// The set identifies an entry by entity id, interval and category. Copies of one
				// variable on different intervals therefore enter and leave the set separately.
				set.AddVariable(this, IntervalId, this.IntervalName, this.Category);
			}
		}

		public override int CompareTo(object compareObject)
		{
			// Orders only by display order; ties compare equal, and a non-ExportEntityBase
			// argument throws.
			ExportEntityBase exportEntitity = (ExportEntityBase) compareObject;
			return DisplayOrder.CompareTo(exportEntitity.DisplayOrder);
		}

		public override void RemoveFromSet(IExportEntitySet set)
		{
			// The base handling runs before the leaf's own entry is removed, which mirrors the
			// order used in AddToSet.
			base.RemoveFromSet(set);
			if(this.Children.Count == 0)
			{
				SetIsSelected(false);
				set.RemoveVariable(this.EntityId, this.IntervalId, this.Category);
			}
		}

		public override void InitializeSet(IExportEntitySet set)
		{
			base.InitializeSet(set);
			if(this.Children.Count == 0)
			{
				// This only reads membership and does not change it, so after initialization the
				// selected mark reflects whatever the set already held.
				bool isInSet = set.ContainsVariable(this.EntityId, this.IntervalId, this.Category);
				SetIsSelected(isInSet);
			}

		}
		

		#endregion

		#region IVariable interface

		public int VariableId
		{
			get
			{
				// This is the entity id from the node key given at construction.
				return base.EntityId;
			}
		}

		public int VariableGroupId
		{
			get
			{
				return _variableGroupEntityId;
			}
		}

		public VariableType VariableType
		{
			get
			{
				return _variableType;
			}
		}      

		public VariableExpression VariableExpression
		{
			get
			{
				// No constructor sets an expression here, so reading this throws unless a copied
				// source carried one.
				if(_variableExpression == null)
				{
					throw new NotImplementedException("We need a VariableExpression");
				}
				return _variableExpression;
			}		
		}

		public bool IncludeMissingValuesForExpression
		{
			get
			{
				return _includeMissingValuesForExpression;
			}		
		}
		#endregion

		#region IVariable members the export tree has no data for
		// The tree knows a variable only by id, name and export name, so these answer from those
		// or give the unset value.
		string CymeVik.Common.Core.Entities.ICodedEntity.Code { get { return DataExportName; } }
		string CymeVik.Common.Core.Entities.IDescriptiveEntity.Description { get { return Name; } }
		string IVariable.DataEntryPrompt { get { return Name; } }
		/// <summary>
		/// The short display order is widened to int for the interface.
		/// </summary>
		int IVariable.DisplayOrder { get { return DisplayOrder; } }
		int? IVariable.FieldSize { get { return null; } }
		bool IVariable.IsExportable { get { return true; } }
		bool IVariable.IsSystemVariable { get { return false; } }
		string IVariable.MaxValue { get { return null; } }
		string IVariable.MinValue { get { return null; } }
		RequiredType IVariable.RequiredType { get { return RequiredType.NotSet; } }
		CymeVik.Common.Core.DataTypes.Identity IVariable.VariableIdentity { get { throw new NotSupportedException(); } }
		#endregion
	}
}
