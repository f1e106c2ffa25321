/*
 * Streams a dataset export one cell at a time, one row per subject. GetNextValue works out the
 * column from a running call count modulo the column count and moves to the next subject whenever
 * that column is 0. HasAnotherRow tells the caller whether another subject row remains.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.DataSets.Export {
  public sealed class CollapsedDataSetCrossTabData : DataSetCrossTabData{

    #region Private Fields
    /// <summary>
    /// Number of values served so far. With 3 columns, call 7 maps to column 7 % 3 = 1.
    /// </summary>
    private int _getNextValueCallCount;
    #endregion

    #region Constructors

    internal CollapsedDataSetCrossTabData(int dataSetId, ProjectValue projectRoles, DataSetExportMetaData metaData)
      : base(dataSetId, projectRoles, metaData) {
    }
    #endregion

    #region Public Methods

    public override bool HasAnotherRow() {
      // With no columns there are no rows, and GetNextValue would otherwise divide by zero in its
      // modulo.
      if (MetaData.NumberOfColumns == 0) {
        return false;
      }
      // True while at least one subject follows the current index.
      if (SubjectIdListIndex < SubjectIdList.Count - 1) {
        return true;
      }

      return false;
    }

    public override string GetNextValue() {
      int currentColumnIndex = _getNextValueCallCount %MetaData.NumberOfColumns;
      ExportColumnDefinition colDef = MetaData.GetColumnDefinition(currentColumnIndex);
      ColumnTypeEnum columnType = colDef.ColumnType;

      // Each row starts at column 0, so the subject advances exactly once per row.
      if (currentColumnIndex == 0) {
        IncrementSubjectDuringProcessing();
      }

      string text = string.Empty;

      if (columnType == ColumnTypeEnum.EntityAttribute) {
        text = GetAttributeValueForSubjectAndInterval(CurrentSubjectId, colDef.EntityId.Value,
          colDef.EntityType,
          colDef.VariableType,
          colDef.IntervalId,
          colDef.VariableGroupCategory,
          colDef.IncludeMissingValues);
      } else if (columnType == ColumnTypeEnum.CalculatedVariable) {
        var calculatedVariable =
          MetaData.GetCalculatedVariable(colDef.DataSetOutputVariableId);

        text = calculatedVariable.Evaluate(CurrentSubjectId, colDef.IntervalId,
          CalculatedVariableDataProvider);
      }

      // Every column type passes through here; a type other than the two above arrives as an empty
      // string.
      text = TransformVariableValueToPickListName(colDef, text);

      _getNextValueCallCount++;
      return text;
    }
    #endregion
  }
}
