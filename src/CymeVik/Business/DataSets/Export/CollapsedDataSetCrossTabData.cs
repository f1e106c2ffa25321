/*
 * Produces collapsed cross-tab export output with one row per subject, read one cell at a time.
 * GetNextValue derives the current column from a running call count and moves to the next subject
 * whenever that column is 0. It then fetches either a normal attribute value or a
 * calculated-variable result and maps it to its pick-list name.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Business.DataSets.Export
{
	public sealed class CollapsedDataSetCrossTabData : DataSetCrossTabData
	{
		private int _getNextValueCallCount;

		#region Constructors
		internal CollapsedDataSetCrossTabData(int dataSetId, int projectId, IEnumerable<UserRoleAssignment> projectRoles, DataSetExportMetaData metaData)
			: base(dataSetId, projectId, projectRoles, metaData)
		{
		}
		#endregion Constructors

		public override bool HasAnotherRow()
		{
			// With no columns there are no rows; GetNextValue must not be called then, since the
			// modulo by zero would throw DivideByZeroException.
			if (this.MetaData.NumberOfColumns == 0)
			{
				return false;
			}

			// True while at least one subject follows the one at SubjectIdListIndex.
			if (SubjectIdListIndex < SubjectIdList.Count - 1)
				return true;

			return false;
		}

		public override string GetNextValue()
		{
			// With 3 columns, calls 0, 1 and 2 fill one row and call 3 wraps to column 0, which
			// moves on to the next subject.
			int currentColumnInMetaDataBeingProcessed = _getNextValueCallCount % this.MetaData.NumberOfColumns;
			ExportColumnDefinition currentColumnBeingProcessed = this.MetaData.GetColumnDefinition(currentColumnInMetaDataBeingProcessed);
			ColumnTypeEnum columnType = currentColumnBeingProcessed.ColumnType;

			if (currentColumnInMetaDataBeingProcessed == 0)
			{
				IncrementSubjectDuringProcessing();
			}

			// Column types other than the two handled below yield an empty string, which still
			// passes through the pick-list transform.
			string valueToUse = string.Empty;
			if (columnType == ColumnTypeEnum.NormalVariable)
			{
				bool includeMissingValues = this.MetaData.ExportOptions.AlwaysIncludeMissingValues || currentColumnBeingProcessed.IncludeMissingValues;
				valueToUse = GetAttributeValueForSubjectAndInterval(CurrentSubjectId, currentColumnBeingProcessed.EntityId.Value, currentColumnBeingProcessed.EntityType, currentColumnBeingProcessed.VariableType, currentColumnBeingProcessed.IntervalId, currentColumnBeingProcessed.VariableGroupCategory, includeMissingValues);
			}
			else if (columnType == ColumnTypeEnum.CalculatedVariable)
			{
				valueToUse = this.MetaData.GetCalculatedVariable(currentColumnBeingProcessed.DataSetOutputVariableId).Evaluate(CurrentSubjectId, currentColumnBeingProcessed.IntervalId, CalculatedVariableDataProvider);
			}

			valueToUse = TransformVariableValueToPickListName(currentColumnBeingProcessed, valueToUse);
			_getNextValueCallCount++;
			return valueToUse;
		}
	}
}
