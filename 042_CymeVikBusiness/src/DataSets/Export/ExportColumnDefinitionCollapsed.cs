/*
 * A column bound to one interval of a variable: it adds an interval id, sequence string, interval
 * name and a secondary sort key to the base column. The base factory creates it. CompareTo uses
 * the secondary key once display orders tie, and CreateColumnName appends the interval to
 * visit-variable names.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export {

	public class ExportColumnDefinitionCollapsed : ExportColumnDefinition
   {
      /// <summary>
      /// Placed only between a display name and an interval name; export names get the sequence
      /// with no separator.
      /// </summary>
      private const string VARIABLE_INTERVAL_DELIMITER = "_";

		private readonly int _intervalId;
		private readonly string _intervalSequence;
		private readonly string _intervalName;
		private readonly int _displayOrderSecondary;

		public ExportColumnDefinitionCollapsed(int dataSetOutputVariableId, OutputVariableType outputVariableType, int? entityId, DataSetExportableEntityType entityType, int? variableGroupId, VariableType variableType, string displayName, string dataExportName,
                                  VariableGroupCategory category, bool useExportName, bool includeMissingValues, decimal displayOrder, int? fieldSize, int intervalId, string intervalSequence, string intervalName, 
                                  int displayOrderSecondary) : base (dataSetOutputVariableId, outputVariableType, entityId, entityType, variableGroupId, variableType, displayName, dataExportName, category, useExportName,
                                                includeMissingValues, displayOrder, fieldSize)
		{
         _intervalId = intervalId;
         _intervalSequence = intervalSequence;
         _intervalName = intervalName;
         _displayOrderSecondary = displayOrderSecondary;
		}


		public override int DisplayOrderSecondary
		{
			get { return _displayOrderSecondary; }
		}

      public override int IntervalId
      {
         get { return _intervalId; }
      }

      public override string IntervalSequence
      {
         get { return _intervalSequence; }
      }

      public override string IntervalName
      {
         get { return _intervalName; }
      }

      /// <summary>
      /// For categories other than VisitVar the plain name is returned, even though such columns
      /// carry sequence "1". For VisitVar, export naming appends the sequence directly, so "HR"
      /// with sequence "3" gives "HR3". Display naming adds an underscore and the interval name, so
      /// "Heart rate" with "Week 1" gives "Heart rate_Week 1". An interval part that
      /// StringUtils.IsEmpty rejects adds nothing.
      /// </summary>
      public override string CreateColumnName(bool useExportName)
      {
         string columnName = useExportName ? _dataExportName : _displayName;
         if (VariableGroupCategory == VariableGroupCategory.VisitVar)
         {
            string intervalSequenceString = useExportName ? _intervalSequence : _intervalName;

            if (!StringUtils.IsEmpty(intervalSequenceString))
            {
               if (useExportName)
               {
                  columnName = columnName + intervalSequenceString;
               }
               else
               {
                  columnName = columnName + VARIABLE_INTERVAL_DELIMITER + intervalSequenceString;
               }
            }
         }
         return columnName;
      }
	}
}
