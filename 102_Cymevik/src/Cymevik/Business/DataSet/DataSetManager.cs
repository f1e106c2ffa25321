namespace CymeVik.Business.DataSet
{
	using System.Data.SqlTypes;
	using CymeVik.Business.ExportEntity;
	using CymeVik.Business.DataSets.Export;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Data.Dao;
	using CymeVik.Data.Facade;
	using CymeVik.Data.Xsd;
	using CymeVik.Common.Core;
  
	public sealed class DataSetManager 
	{
		public static DataSetDataSet SelectDataSetListData(int projectId) 
		{
			return DataSetDAO.SelectListData(projectId);
		}

		public static DataSetObject SelectDataSet(int userId, int dataSetId, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable) 
		{
			return DataSetFacade.SelectData(userId, dataSetId, isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable);
		}

		///<summary> Deletes the dataset </summary> 
		public static void DeleteDataSet(int dataSetId) 
		{
			DataSetDAO.Delete(dataSetId);
		}

		/// <summary> Copies all the data from the dataset indicated by the parameter </summary>
		public static void Copy( int dataSetIdToCopy , int lastUpdateUserId ) 
		{
			DataSetDAO.Copy( dataSetIdToCopy , lastUpdateUserId );
		}
  
		public static void UpdateDataSet( DataSetObject dataSet ) 
		{
			// Intervals are pruned before saving so unneeded ones are not written.
			dataSet.RemoveIntervalsIfNotNeeded();
			DataSetFacade.UpdateData( dataSet );
			// Called after the save so the child dictionaries reflect the saved data.
			dataSet.PopulateChildObjectDictionaries( false );
		}
	 
		/// <summary> Returns the CrossTab data for the selected data set </summary> 
		public static DataSetCrossTabData SelectOutputCrossTabData( int userId , int dataSetId, DataSetExportOptions options ) 
		{
			var output = SelectDataForCrossTab(userId, dataSetId, options);
			return output;
		}
		

		public static DataSetOutputMetaData SelectDataSetOutputMetaData(int userId, int dataSetId, DataSetExportOptions options) {
			var metaData = DataSetOutputFacade.SelectDataSetOutputMetaData(userId, dataSetId, options);
			return metaData;
		}

		/// <summary> Returns the cross tab data for the meta data </summary> 
		public static DataSetCrossTabData SelectOutputCrossTabData( int userId, DataSetOutputMetaData metaData) {
			var output = DataSetCrossTabData.Create(metaData.DataSetId, metaData);

			// The metadata decides whether raw encounter rows or the regular output rows fill the
			// cross tab; only one query runs.
			if (metaData.ExportRawEncounterData) {
				DataSetDAO.SelectRawEncounterOutputData( userId, output);
				
			} else {
				DataSetDAO.SelectOutputData( userId, output);
			}
			
			return output;
		}
		
		///<summary> Returns the CrossTab data for the selected data set </summary> 
		private static DataSetCrossTabData SelectDataForCrossTab( int userId , int dataSetId , DataSetExportOptions options ) {
			// Find the selected options
			var metaData = DataSetOutputFacade.SelectDataSetOutputMetaData( userId , dataSetId , options );
			var output = SelectOutputCrossTabData(userId, metaData);
			return output;
		}
  
		#region Constructor
		private DataSetManager() 
		{
		}
		#endregion
	}
}
