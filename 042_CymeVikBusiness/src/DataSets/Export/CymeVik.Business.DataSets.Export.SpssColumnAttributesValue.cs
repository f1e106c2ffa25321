/*
 * Wraps one export column definition for SPSS column attributes, passing most properties straight
 * through and fixing the display and export names at construction.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class SpssColumnAttributesValue
    {
        #region Fields

        private readonly ExportColumnDefinition _columnDefinition;
        
        private readonly string _displayName;
        private readonly string _exportName;
        #endregion

        #region Constructors

        /// <summary>
        /// A null definition throws NullReferenceException at the first CreateColumnName call.
        /// </summary>
        public SpssColumnAttributesValue(ExportColumnDefinition columnDefinition)
        {
            _columnDefinition = columnDefinition;

            // Both names come from CreateColumnName, with false for the display name and true for
            // the export name. They are stored once, so later changes to the definition do not
            // alter them.
            _displayName = columnDefinition.CreateColumnName(false);
            _exportName = columnDefinition.CreateColumnName(true);
        }

        #endregion

        #region Properties
        public ExportColumnDefinition ColumnDefinition
        {
            get { return _columnDefinition; }
        }

        public int DataSetOutputVariableId
        {
            get { return _columnDefinition.DataSetOutputVariableId; }
        }

        public int? EntityId
        {
            get { return _columnDefinition.EntityId; }
        }

        public DataSetExportableEntityType EntityType
        {
            get { return _columnDefinition.EntityType; }
        }

        public OutputVariableType OutputVariableType
        {
            get { return _columnDefinition.OutputVariableType; }
        }

        public VariableType VariableType
        {
            get { return _columnDefinition.VariableType; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public string ExportName
        {
            get { return _exportName; }
        }

        /// <summary>
        /// A null FieldSize on the definition is reported as 0.
        /// </summary>
        public int FieldSize
        {
            get { return _columnDefinition.FieldSize ?? 0; }
        }
        #endregion
    }
}
