/*
 * Holds a variable's attributes as get-only properties fixed at construction; only HasData can
 * change later. Code returns DataExportName, EntityId returns VariableId, and the explicit
 * IEntity.Name returns VariableName, so those pairs always agree.
 */
#region

using System;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

#endregion

namespace CymeVik.Business.Variables
{
	[Serializable]
	public class VariableImpl : IVariable
	{
		public VariableImpl(int variableGroupId, int variableId, VariableGroupCategory category, string description,
			string dataEntryPrompt,
			string dataExportName, int displayOrder, int? fieldSize, bool isActive, bool isExportable,
			bool isSystemVariable, string maxValue, string minValue,
			RequiredType requiredType, string variableName, VariableType variableType)
		{
			VariableGroupId = variableGroupId;
			Category = category;
			VariableId = variableId;
			Description = description;
			DataEntryPrompt = dataEntryPrompt;
			DataExportName = dataExportName;
			DisplayOrder = displayOrder;
			FieldSize = fieldSize;
			IsActive = isActive;
			IsExportable = isExportable;
			IsSystemVariable = isSystemVariable;
			MaxValue = maxValue;
			MinValue = minValue;
			RequiredType = requiredType;
			VariableName = variableName;
			VariableType = variableType;
		}

		public VariableGroupCategory Category { get; }

		public string Code
		{
			get { return DataExportName; }
		}

		public string DataEntryPrompt { get; }

		public string DataExportName { get; }

		public string Description { get; }

		public int DisplayOrder { get; }

		public int? FieldSize { get; }

		public int EntityId
		{
			get { return VariableId; }
		}

		public bool HasData { get; set; }

		public bool IsActive { get; }

		public bool IsExportable { get; }

		public bool IsSystemVariable { get; }

		string CymeVik.Common.Core.Entities.IEntity.Name{ get { return VariableName; } }

		public string MaxValue { get; }

		public string MinValue { get; }

		public RequiredType RequiredType { get; }

		public int VariableGroupId { get; }

		public int VariableId { get; }

		public Identity VariableIdentity
		{
			// Any read of VariableIdentity throws NotSupportedException, so callers that need a
			// revision identity cannot use this type for it.
			get { throw new NotSupportedException(); }
		}
		public string VariableName { get; }

		public VariableType VariableType { get; }

		public override string ToString()
		{
			// For example, id 7, name "Age" and export name "AGE" give "(7) - Age (AGE)".
			return $"({this.VariableId}) - {this.VariableName} ({this.Code})";
		}
	}
}
