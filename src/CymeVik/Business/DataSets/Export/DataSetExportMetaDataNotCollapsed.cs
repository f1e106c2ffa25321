/*
 * Lays out one export column per output-variable record and keeps a map from output variable id to
 * that column's final number, filled by the base class after sorting. The map's field initializer
 * runs before the base constructor, so the map exists when the base constructor calls the mapping
 * hook.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.DataSets.Export
{
    public class DataSetExportMetaDataNotCollapsed : DataSetExportMetaData
    {
        private readonly IDictionary<int, int> _outputVariableIdToColumnMapping = new Dictionary<int, int>(64);

        protected internal DataSetExportMetaDataNotCollapsed(int dataSetId, DataSetExportOptions options, ExportMetaDataInitializationData initializationData) : base(dataSetId, options, initializationData)
        {
        }

        protected override void CreateColumnAndCalculatedVariable(ExportMetaDataInitializationData initializationData,
            ExportMetaDataColumnDataRecord columnData)
        {
            var columnDefinition = ExportColumnDefinition.CreateNonCollapsedExportColumnDefinition(columnData, ExportOptions.UseCodeForColumnName);
            Columns.Add(columnDefinition);
            CreateCalculatedVariableIfNecessary(columnData, initializationData);
        }

        protected override void AddToOutputVariableToColumnMapping(int outputVariableId, int columnNumber)
        {
            // Add throws if two columns share an output variable id.
            _outputVariableIdToColumnMapping.Add(outputVariableId, columnNumber);
        }

        public override ExportColumnDefinition GetColumnDefinitionByOutputVariableId(int outputVariableId)
        {
            var columnNumber = GetColumnNumber(outputVariableId);
            return GetColumnDefinition(columnNumber);
        }

        /// <summary>
        /// An unmapped id raises a CymeVikException carrying both a general error for logging and a
        /// validation message naming the data set and the id.
        /// </summary>
        public override int GetColumnNumber(int outputVariableId)
        {
            if (_outputVariableIdToColumnMapping.TryGetValue(outputVariableId, out var result))
            {
                return result;
            }
            var logMsg = $"Could not find column mapping for OutputVariableId ({outputVariableId}), The likely cause is that a Non-Exportable Variable is in the data set ({DataSet.DataSetName}).";
            var error = ErrorDefinition.General.UnexpectedError.ToError(logMsg);
            var msg = new ValidationMessage(ErrorCode.VariableUsedInDataViewNotExportable, DataSet.DataSetName, outputVariableId);
            throw new CymeVikException(logMsg, error, msg);
        }
    }
}
