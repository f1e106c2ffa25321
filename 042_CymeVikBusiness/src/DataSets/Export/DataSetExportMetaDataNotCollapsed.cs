/*
 * Export metadata in which each column record gets its own column. It builds the column with the
 * non-collapsed factory, appends it to Columns, may add a calculated variable, and records the
 * column number for each output variable. Lookups by output variable id go through that private
 * map to a column number and then to the base class's column definition.
 */
using System.Collections.Generic;
using CymeVik.Business.Core;

namespace CymeVik.Business.DataSets.Export
{
    public class DataSetExportMetaDataNotCollapsed : DataSetExportMetaData
    {
        #region Constructors:

        public DataSetExportMetaDataNotCollapsed( int dataSetId, DataSetExportOptions options )
            : base( dataSetId, options )
        {
        }

        #endregion
        
        /// <summary>
        /// Keys are output variable ids. Add throws on a repeated id, and the indexer in
        /// GetColumnNumber throws KeyNotFoundException for an id that was never mapped.
        /// </summary>
        private readonly IDictionary<int, int> _outputVariableIdToColumnMapping = new Dictionary<int, int>( 64 );

        protected override void CreateColumnAndCalculatedVariable( ExportMetaDataInitializationData initializationData, ExportMetaDataColumnDataRecord columnData )
        {
            var column = ExportColumnDefinition.CreateNonCollapsedExportColumnDefinition( columnData, ExportOptions.UseExportName );
            Columns.Add( column );
            CreateCalculatedVariableIfNecessary( columnData, initializationData );
        }

        protected override void AddToOutputVariableToColumnMapping( int outputVariableId, int columnNumber )
        {
            _outputVariableIdToColumnMapping.Add( outputVariableId, columnNumber );
            
        }

        public override ExportColumnDefinition GetColumnDefinitionByOutputVariableId( int outputVariableId )
        {
            var column = GetColumnNumber( outputVariableId );
            var definition = GetColumnDefinition( column );

            return definition;
        }

        public override int GetColumnNumber( int outputVariableId )
        {
            return _outputVariableIdToColumnMapping[outputVariableId];
        }
    }
}
