/*
 * Reads a medication and its medication class links into one MedicationDataSet and writes changes
 * back. Each direction uses a single factory connection that is closed in a finally block, even
 * when a DAO throws.
 */
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
    public static class MedicationFacade
    {
        public static Medication SelectData(int userId, int medicationId)
        {
            MedicationDataSet dataSet = new MedicationDataSet();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                MedicationDAO.SelectData(connection, dataSet.Medication, medicationId);
                MedicationClassMedicationDAO.SelectListData(connection, dataSet.MedicationClassMedication, medicationId);
            }
            finally
            {
                connection.Close();
            }

            return new Medication(userId, dataSet);
        }

        public static void UpdateData(Medication medication)
        {
            MedicationDataSet dataSet = medication.DataSet;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                MedicationDAO.UpdateData(connection, dataSet.Medication);

                // Runs between the two saves. The medication row is written first, then each Added
                // link row gets its MedicationId, and only then are the links saved, so new links
                // point at the medication's id.
                SetMedicationGroupIdOnMedications(medication.MedicationId, dataSet);

                MedicationClassMedicationDAO.UpdateData(connection, dataSet.MedicationClassMedication);
            }
            finally
            {
                connection.Close();
            }
        }

        private static void SetMedicationGroupIdOnMedications(int medicationId, MedicationDataSet dataSet)
        {
            // Rows in any state other than Added keep the MedicationId they already have.
            foreach (MedicationDataSet.MedicationClassMedicationRow medicationClassMedication in dataSet.MedicationClassMedication)
            {
                if (medicationClassMedication.RowState == DataRowState.Added)
                {
                    medicationClassMedication.MedicationId = medicationId;
                }
            }
        }
    }
}
