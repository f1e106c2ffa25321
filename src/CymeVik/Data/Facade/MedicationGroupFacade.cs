/*
 * Reads a medication group and its member medications into one MedicationGroupDataSet and saves
 * changes back, each over a single factory connection that is closed in a finally block. The read
 * returns the raw dataset rather than a business object.
 */
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class MedicationGroupFacade
    {
        public static MedicationGroupDataSet SelectMedicationGroupData(int medicationGroupId)
        {
            MedicationGroupDataSet dataSet = new MedicationGroupDataSet();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                MedicationGroupDAO.SelectData(connection, dataSet, medicationGroupId);
                MedicationGroupMedicationDAO.SelectListData(connection, dataSet, medicationGroupId);
            }
            finally
            {
                connection.Close();
            }

            return dataSet;
        }

        public static void UpdateData(MedicationGroup medicationGroup)
        {
            MedicationGroupDataSet dataSet = medicationGroup.DataSet;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                MedicationGroupDAO.UpdateData(connection, dataSet);

                // Runs after the group row is saved and before the member rows are saved. This way
                // every Added member row carries the group's MedicationGroupId when it is written;
                // rows in other states are left as they are.
                SetMedicationGroupIdOnMedications(medicationGroup.MedicationGroupId, dataSet);

                MedicationGroupMedicationDAO.UpdateData(connection, dataSet);
            }
            finally
            {
                connection.Close();
            }
        }

        private static void SetMedicationGroupIdOnMedications(int medicationGroupId, MedicationGroupDataSet dataSet)
        {
            foreach (MedicationGroupDataSet.MedicationGroupMedicationRow medicationGroupMedication in dataSet.MedicationGroupMedication)
            {
                if (medicationGroupMedication.RowState == DataRowState.Added)
                {
                    medicationGroupMedication.MedicationGroupId = medicationGroupId;
                }
            }
        }
    }
}
