/*
 * Represents a system variable as a node in the export selection tree and also exposes it through
 * IVariable. A node is built from the variable's own data or as a copy of another node for one
 * interval, keeping its group id and variable type. When added to, removed from or initialized
 * against an export set, the base class acts first; then only leaf nodes, those with no children,
 * record or look themselves up in the set by entity id, interval and category and update their
 * selected flag.
 */
using System;

using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;

namespace CymeVik.Business.ExportEntity
{
	public sealed class SystemVariableExportEntity : IntervalExportEntity, IVariable
	{
		private int _systemVariableGroupId;
		private readonly VariableType _variableType;


		/// <summary>
		/// The variable id goes into the node key together with EntityType.SystemVariable and the
		/// category.
		/// </summary>
		public SystemVariableExportEntity(int systemVariableGroupId, int systemVariableId, string name, string dataExportName, short displayOrder, VariableGroupCategory category, VariableType variableType)
			: base( new ExportEntityNodeKey( systemVariableId, EntityType.SystemVariable, category ), name, dataExportName, displayOrder, true, false, true )
		{
			_systemVariableGroupId = systemVariableGroupId;
			_variableType = variableType;
		}

		/// <summary>
		/// Group id and variable type come from the source node; interval id, fixed flag, interval
		/// name and display order come from the arguments.
		/// </summary>
		public SystemVariableExportEntity( SystemVariableExportEntity exportEntity, int intervalId, bool isFixed, string intervalName, short displayOrder )
			: 	base( exportEntity, intervalId, isFixed, intervalName, displayOrder, true )
		{
			_systemVariableGroupId = exportEntity.VariableGroupId;
			_variableType = exportEntity._variableType;
		}

		public override void AddToSet( IExportEntitySet set )
		{ 
			base.AddToSet( set );
			// Nodes with children do not add themselves; a leaf marks itself selected and passes
			// its interval id, interval name and category to the set.
			if( Children.Count == 0 )
			{ 
				SetIsSelected( true );
				set.AddSystemVariable( this, IntervalId, IntervalName, Category );
			}
		}

		/// <summary>
		/// Orders by DisplayOrder alone: 3 against 5 gives a negative result and equal orders give
		/// 0. The argument must be an ExportEntityBase or the cast throws InvalidCastException.
		/// </summary>
		public override int CompareTo(object compareObject)
		{
			ExportEntityBase exportEntityObject = (ExportEntityBase)compareObject;
			return DisplayOrder.CompareTo(exportEntityObject.DisplayOrder);
		}

		public override void RemoveFromSet( IExportEntitySet set )
		{
			base.RemoveFromSet( set );
			if( Children.Count == 0 )
			{
				SetIsSelected( false );
				// Removal identifies the entry by entity id, interval id and category, without the
				// interval name.
				set.RemoveSystemVariable( EntityId, IntervalId, Category );
			}
		}

		public override void InitializeSet( IExportEntitySet set )
		{
			base.InitializeSet( set );
			if( Children.Count == 0 )
			{
				// Selection is restored from whether the set already holds this variable for the
				// same interval and category.
				bool isSelected = set.ContainsSystemVariable( EntityId, IntervalId, Category );
				SetIsSelected( isSelected );
			}
		}

		#region IVariable implementation
		public int VariableId
		{
			get
			{
				// VariableId is the node's EntityId, and VariableName below is its Name.
				return this.EntityId;
			}
		}
	
		public int VariableGroupId
		{
			get
			{
				return this._systemVariableGroupId;
			}
		}

		public string VariableName
		{
			get
			{
				return this.Name;
			}
		}
	
		public VariableType VariableType
		{
			get
			{
				return this._variableType;
			}
		}	

		public VariableExpression VariableExpression
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public bool IncludeMissingValuesForExpression
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		#region IVariable members the export tree has no data for
		// The tree knows a variable only by id, name and export name, so these answer from those
		// or give the unset value.
		string CymeVik.Common.Core.Entities.ICodedEntity.Code { get { return DataExportName; } }
		string CymeVik.Common.Core.Entities.IDescriptiveEntity.Description { get { return Name; } }
		string IVariable.DataEntryPrompt { get { return Name; } }
		int IVariable.DisplayOrder { get { return DisplayOrder; } }
		int? IVariable.FieldSize { get { return null; } }
		bool IVariable.IsExportable { get { return true; } }
		bool IVariable.IsSystemVariable { get { return true; } }
		string IVariable.MaxValue { get { return null; } }
		string IVariable.MinValue { get { return null; } }
		RequiredType IVariable.RequiredType { get { return RequiredType.NotSet; } }
		CymeVik.Common.Core.DataTypes.Identity IVariable.VariableIdentity { get { throw new NotSupportedException(); } }
		#endregion
	}
}
