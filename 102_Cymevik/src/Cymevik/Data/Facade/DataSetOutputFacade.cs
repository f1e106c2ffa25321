/*
 * Loads the export metadata for one data set over a single SQL connection. The DAO steps run in
 * sequence, and each fills its part of the same DataSetOutputMetaData object. The connection is
 * closed whether or not a step fails. Initialize runs only after every step has succeeded.
 */
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
	public sealed class DataSetOutputFacade
	{
		public static DataSetOutputMetaData SelectDataSetOutputMetaData(int userId, int dataSetId, DataSetExportOptions options)
		{
			DataSetOutputMetaData metaData = new DataSetOutputMetaData(dataSetId, new DataSetOutputMetaDataDataSet(), options);

			SqlConnectionFactory connectionFactory = SqlConnectionFactory.Instance;
			System.Data.SqlClient.SqlConnection sqlConnection = connectionFactory.Connection;
			sqlConnection.Open();

			try
			{
				// 1.  Populate the SITE information
				DataSetDAO.SelectOutputMetaDataSite(sqlConnection, userId, dataSetId, metaData);

				// 2.  Populate the DataSetOutputVariables information and DataSetVariables
				DataSetDAO.SelectOutputMetaDataVariable(sqlConnection, dataSetId, metaData);

				// 2.  Populate the DataSetIntervals
				DataSetDAO.SelectOutputMetaDataInterval(sqlConnection, dataSetId, metaData);

				// 3.  Populate the DataSetOutputVariables
				DataSetDAO.SelectOutputMetaDataOutputVariable(sqlConnection, dataSetId, metaData);

                // 4.  Populate the DataSetInputVariables.
                DataSetDAO.SelectOutputMetaDataInputVariable(sqlConnection, dataSetId, metaData);

                // 5. Populate the DataSetIntervals
                DataSetDAO.SelectOutputMetaDataDataSetInterval(sqlConnection, dataSetId, metaData);

			}
			finally
			{
				// Closing happens in finally, so a failing DAO call still releases the connection
				// before the exception propagates.
				sqlConnection.Close();
			}

			// This runs after the connection is closed, so Initialize works only on the data
			// already loaded. It is skipped if any step threw.
			metaData.Initialize();
			return metaData;
		}

		private DataSetOutputFacade()
		{
		}
	
	}
}
