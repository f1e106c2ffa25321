/*
 * Builds the common skeleton for writing cross-tab data set output to a file. Export first walks
 * every column in the metadata and passes each one to a type-specific Handle hook. It then opens
 * the file and calls WriteHeader, WriteData and WriteFooter in that order before closing it. Every
 * hook is empty here, so a subclass overrides only the steps its format needs. Column attributes
 * are looked up once per column index and cached for the life of the instance. A static helper
 * selects a column's pick-list and missing-value rows.
 */
using System.Collections;
using System.IO;
using System.Web;
using CymeVik.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSets.Export.Exporter
{
	/// <summary>
	/// This class contains behavior common to all exporters.
	/// </summary>
	public abstract class ExporterBase
	{
		/// <summary>
		/// Cache of column attributes keyed by the boxed column index, filled lazily by
		/// GetColumnAttributesValue. It is never cleared, so entries stay for as long as this
		/// exporter instance is used.
		/// </summary>
		private IDictionary _columnAttributes = new Hashtable();

		public virtual void Export(string tempFileName, DataSetCrossTabData data)
		{
			// Definitions are processed before the StreamWriter is created, so an unexpected
			// variable type throws before any file is opened or written. The header, data and
			// footer are then written in a fixed order.
			ProcessDataDefinitions(data);
			StreamWriter writer = new StreamWriter(tempFileName);
			WriteHeader(writer);
			WriteData(writer, data);
			WriteFooter(writer);
			writer.Close();
		}

		protected virtual void WriteData(StreamWriter writer, DataSetCrossTabData data)
		{
		}

		protected virtual void WriteFooter(StreamWriter writer)
		{
		}

		protected virtual void WriteHeader(StreamWriter writer)
		{
		}

		#region Data Definition methods

		protected virtual void HandleDateDataDefinition(string exportColumnName, string displayColumnName)
		{
		}

		protected virtual void HandleTextDataDefinition(
			string exportColumnName, 
			string displayColumnName,
			SpssColumnAttributesValue columnAttributes)
		{
		}

		protected virtual void HandleBooleanDataDefinition(
			string exportColumnName, 
			string displayColumnName,
			SpssColumnAttributesValue columnAttributes)
		{
		}

		protected virtual void HandleCategoricalDataDefinition(
			string exportColumnName,
			string displayColumnName,
			DataSetExportPickListAndMissingValuesDataSet pickListMissingValueDS,
			SpssColumnAttributesValue columnAttributes)
		{
		}

		protected virtual void HandleNumericDataDefinition(string exportColumnName, string displayColumnName)
		{
		}

		/// <summary>
		/// Returns an empty array for DataSet and DataSetExpression entities. For any other entity
		/// it filters the pick-list table in one of two ways. For an Original output variable with
		/// EntityId 42, the filter is "VariableId=42 AND OutputVariableTypeId=" followed by the
		/// integer value of Original. For a derived variable, it matches on DataSetOutputVariableId
		/// and excludes Original rows instead.
		/// </summary>
		protected static DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] GetPickListAndMissingValueElements(
			DataSetExportPickListAndMissingValuesDataSet dataSet,
			SpssColumnAttributesValue columnAttributes)
		{
			if(columnAttributes.EntityType == EntityType.DataSet || 
				columnAttributes.EntityType == EntityType.DataSetExpression)
			{
				return new DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[0];
			}

			string filterExpression;
			if(columnAttributes.OutputVariableType == OutputVariableType.Original)
			{
				filterExpression = "VariableId=" + columnAttributes.EntityId + " AND OutputVariableTypeId=" + ((int) OutputVariableType.Original);
			}
			else
			{
				filterExpression = "DataSetOutputVariableId=" + columnAttributes.DataSetOutputVariableId +
					" AND OutputVariableTypeId <> " + ((int) OutputVariableType.Original);
			}

			System.Data.DataRow[] rows = dataSet.PickListAndMissingValue.Select(filterExpression);
			return (DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[]) rows;
		}

		#endregion

		protected SpssColumnAttributesValue GetColumnAttributesValue(DataSetCrossTabData data, int columnIndex)
		{
			// The Hashtable indexer returns null for a missing key, which is what triggers the
			// metadata lookup and cache insert below.
			SpssColumnAttributesValue columnAttributesValue = (SpssColumnAttributesValue) _columnAttributes[columnIndex];
			if(columnAttributesValue == null)
			{
				columnAttributesValue = data.MetaData.GetColumnDataAttributes(columnIndex);
				_columnAttributes.Add(columnIndex, columnAttributesValue);
			}
			return columnAttributesValue;

		}

		/// <summary>
		/// Runs once per column, from index 0 to NumberOfColumns - 1, and calls exactly one hook
		/// per column. The first matching branch wins, so numeric and checkbox columns are settled
		/// before the categorical and text tests are run.
		/// </summary>
		protected void ProcessDataDefinitions(DataSetCrossTabData data)
		{
			DataSetExportPickListAndMissingValuesDataSet pickListMissingValueDS = data.MetaData.PickListElementsAndMissingValues;

			int numberOfColumns = data.MetaData.NumberOfColumns;
			for(int columnIndex=0; columnIndex < numberOfColumns ; columnIndex++)
			{
				SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
				string exportColumnName = columnAttributes.ExportName;
				string displayColumnName = columnAttributes.DisplayName;
				VariableType variableType = columnAttributes.VariableType;
				
				if(variableType == VariableType.NUMERIC)
				{
					HandleNumericDataDefinition(exportColumnName, displayColumnName);
				}
				else if(variableType == VariableType.CHECKBOX)
				{
					HandleBooleanDataDefinition(exportColumnName, displayColumnName, columnAttributes);
				}
				else if(variableType.IsCategorical())
				{
					HandleCategoricalDataDefinition(exportColumnName, displayColumnName, pickListMissingValueDS, columnAttributes);
				}			
				else if(variableType.IsTextDocumentMemoOrHyperlink())
				{
					HandleTextDataDefinition(exportColumnName, displayColumnName, columnAttributes);
				}
				else if(variableType == VariableType.DATE)
				{
					HandleDateDataDefinition(exportColumnName, displayColumnName);
				}	
				else
				{
					// Columns before the failing one have already gone through their hooks, so a
					// subclass may hold partial state when this exception propagates.
					throw new CymeVikException(ExceptionErrorType.InvalidData, "While adding variables, found unexpected VariableType: " + variableType);
				}

			}

		}

	}
}
