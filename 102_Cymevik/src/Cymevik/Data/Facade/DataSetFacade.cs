using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Business.DataSet;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
	/// <summary>
	/// Facades for chucks of functionality that require multiple database accesses
	/// or that have substantial business logic.
	/// </summary>
	public sealed class DataSetFacade
	{
		/// <summary>
		/// Selects all the data for the DataSetObject.
		///
		/// Allocates and shares the same database connection to all of the select calls.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="dataSetId"></param>
		/// <param name="isReferenceIdExportable"></param>
		/// <param name="isNameExportable"></param>
		/// <param name="isProjectSpecificIdExportable"></param>
		/// <returns></returns>
		public static DataSetObject SelectData(int userId, int dataSetId,
			bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable)
		{
			DataSetDataSet dataSet = null;

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;

			//open the shared connection
			connection.Open();

			try
			{
				//select the data
				dataSet = DataSetDAO.SelectData(connection, dataSetId);

				// An unknown data set id gives null rather than an empty object.
				if (dataSet.DataSet.Count == 0)
				{
					return null;
				}

				// Every child select fills the same typed data set so its relations can tie the
				// rows together.
				DataSetOutputVariableDAO.SelectListData(connection, dataSetId, dataSet);

				DataSetInputVariableDAO.SelectListData(connection, dataSetId, dataSet);

				DataSetIntervalDAO.SelectListData(connection, dataSetId, dataSet);

				RecodedVariableValueDAO.SelectListData(connection, dataSetId, dataSet);

				RecodedVariableValueElementDAO.SelectListData(connection, dataSetId, dataSet);
			}
			finally
			{
				connection.Close();
			}

			DataSetObject dataSetObject = new DataSetObject(
				userId, dataSet, isReferenceIdExportable, isNameExportable, isProjectSpecificIdExportable);

			return dataSetObject;
		}

		/// <summary>
		/// update the data
		///
		/// Allocates and shares the same database connection to all of the update calls.
		/// </summary>
		public static void UpdateData(DataSetObject dataSetObject)
		{
			DataSetDataSet dataSetDataSet = dataSetObject.DataSetDataSet;

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;

			//open the shared connection
			connection.Open();

			try
			{
				//update the data
				DataSetDAO.UpdateData(connection, dataSetDataSet);

				//we need to get the DataSetId that was updated and set it on all the
				//child rows that are new
				SetDataSetIdOnChildRows(dataSetDataSet);

				DataSetOutputVariableDAO.UpdateData(connection, dataSetDataSet);

				//set the newly added IDs so we can set it on the child records below
				SetOutputVariableIdOnChildRows(dataSetDataSet);

				DataSetInputVariableDAO.UpdateData(connection, dataSetDataSet);

				DataSetIntervalDAO.UpdateData(connection, dataSetDataSet);

				RecodedVariableValueDAO.UpdateData(connection, dataSetDataSet);

				//set the newly added IDs so we can set it on the child records below
				SetRecodedVariableValueIdOnChildRows(dataSetDataSet);

				RecodedVariableValueElementDAO.UpdateData(connection, dataSetDataSet);
			}
			finally
			{
				connection.Close();
			}
		}

		private static void SetDataSetIdOnChildRows(DataSetDataSet dataSet)
		{
			// Assumes the data set table holds exactly one row, whose id is now final.
			int dataSetId = dataSet.DataSet[0].DataSetId;

			foreach (DataSetDataSet.DataSetOutputVariableRow r in dataSet.DataSetOutputVariable)
			{
				if (r.RowState == DataRowState.Added)
				{
					r.DataSetId = dataSetId;
				}
			}

			foreach (DataSetDataSet.DataSetInputVariableRow r in dataSet.DataSetInputVariable)
			{
				if (r.RowState == DataRowState.Added)
				{
					r.DataSetId = dataSetId;
				}
			}

			foreach (DataSetDataSet.DataSetIntervalRow r in dataSet.DataSetInterval)
			{
				if (r.RowState == DataRowState.Added)
				{
					r.DataSetId = dataSetId;
				}
			}
		}

		private static void SetOutputVariableIdOnChildRows(DataSetDataSet dataSet)
		{
			foreach (DataSetDataSet.DataSetInputVariableRow r in dataSet.DataSetInputVariable)
			{
				if (r.RowState == DataRowState.Added)
				{
					// A negative id is a temporary client-side id; the saved parent keeps it in
					// OriginalDataSetOutputVariableId so it can be matched here.
					int origOutputVariableId = r.DataSetOutputVariableId;

					//no need to set the outputVariableId on the child rows if this
					//id is not negative (meaning that the record has been added)
					if (origOutputVariableId < 0)
					{
						string filter = "OriginalDataSetOutputVariableId = " +
							origOutputVariableId;
						DataRow[] matchingOutputVariableRows =
							dataSet.DataSetOutputVariable.Select(filter);

						//there should only be one
						DataSetDataSet.DataSetOutputVariableRow outputVariableRow =
							(DataSetDataSet.DataSetOutputVariableRow) matchingOutputVariableRows[0];

						r.DataSetOutputVariableId = outputVariableRow.DataSetOutputVariableId;
					}
				}
			}

			foreach (DataSetDataSet.RecodedVariableValueRow r in dataSet.RecodedVariableValue)
			{
				if (r.RowState == DataRowState.Added)
				{
					int origOutputVariableId = r.DataSetOutputVariableId;

					//no need to set the outputVariableId on the child rows if this
					//id is not negative (meaning that the record has been added)
					if (origOutputVariableId < 0)
					{
						string filter = "OriginalDataSetOutputVariableId = " +
							origOutputVariableId;
						DataRow[] matchingOutputVariableRows =
							dataSet.DataSetOutputVariable.Select(filter);

						//there should only be one
						DataSetDataSet.DataSetOutputVariableRow outputVariableRow =
							(DataSetDataSet.DataSetOutputVariableRow) matchingOutputVariableRows[0];

						r.DataSetOutputVariableId = outputVariableRow.DataSetOutputVariableId;
					}
				}
			}

			foreach (DataSetDataSet.RecodedVariableValueElementRow r in
				dataSet.RecodedVariableValueElement)
			{
				if (r.RowState == DataRowState.Added)
				{
					int origOutputVariableId = r.DataSetOutputVariableId;

					//no need to set the outputVariableId on the child rows if this
					//id is not negative (meaning that the record has been added)
					if (origOutputVariableId < 0)
					{
						string filter = "OriginalDataSetOutputVariableId = " +
							origOutputVariableId;
						DataRow[] matchingOutputVariableRows =
							dataSet.DataSetOutputVariable.Select(filter);

						//there should only be one
						DataSetDataSet.DataSetOutputVariableRow outputVariableRow =
							(DataSetDataSet.DataSetOutputVariableRow) matchingOutputVariableRows[0];

						r.DataSetOutputVariableId = outputVariableRow.DataSetOutputVariableId;
					}
				}
			}

			foreach (DataSetDataSet.DataSetIntervalRow r in dataSet.DataSetInterval)
			{
				if (r.RowState == DataRowState.Added)
				{
					int origOutputVariableId = r.DataSetOutputVariableId;

					//no need to set the outputVariableId on the child rows if this
					//id is not negative (meaning that the record has been added)
					if (origOutputVariableId < 0)
					{
						string filter = "OriginalDataSetOutputVariableId = " +
							origOutputVariableId;
						DataRow[] matchingOutputVariableRows =
							dataSet.DataSetOutputVariable.Select(filter);

						//there should only be one
						DataSetDataSet.DataSetOutputVariableRow outputVariableRow =
							(DataSetDataSet.DataSetOutputVariableRow) matchingOutputVariableRows[0];

						r.DataSetOutputVariableId = outputVariableRow.DataSetOutputVariableId;
					}
				}
			}
		}

		private static void SetRecodedVariableValueIdOnChildRows(DataSetDataSet dataSet)
		{
			foreach (DataSetDataSet.RecodedVariableValueElementRow r in
				dataSet.RecodedVariableValueElement)
			{
				if (r.RowState == DataRowState.Added)
				{
					// Same matching as for output variables, through
					// OriginalRecodedVariableValueId; this must run after
					// RecodedVariableValueDAO.UpdateData.
					int origRecodedVariableValueId = r.RecodedVariableValueId;

					//no need to set the outputVariableId on the child rows if this
					//id is not negative (meaning that the record has been added)
					if (origRecodedVariableValueId < 0)
					{
						string filter = "OriginalRecodedVariableValueId = " +
							origRecodedVariableValueId;
						DataRow[] matchingValueRows =
							dataSet.RecodedVariableValue.Select(filter);

						//there should only be one
						DataSetDataSet.RecodedVariableValueRow valueRow =
							(DataSetDataSet.RecodedVariableValueRow) matchingValueRows[0];

						r.RecodedVariableValueId = valueRow.RecodedVariableValueId;
					}
				}
			}
		}

		private DataSetFacade()
		{}
	}
}
