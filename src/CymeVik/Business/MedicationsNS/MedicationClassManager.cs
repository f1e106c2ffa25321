using System.Data;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
    /// <summary>
    /// Summary description for MedicationClassManager.
    /// </summary>
    public static class MedicationClassManager
    {
        #region Public Methods
   
        /// <summary>
        /// Acquire a list of data to populate the search screen drop down list
        /// </summary>
        /// <param Name="customerId">Id of the Customer in the current context.</param>
        /// <returns>Populated Medication Class Data Table</returns>
        public static MedicationDataSet.MedicationClassDataTable SelectListData(int customerId)
        {
            // Returns the customer's classes for the search drop down list.
            return MedicationClassDAO.SelectListData(customerId);
        }

        /// <summary>
        /// Acquire all data in the database for the given medication class
        /// </summary>
        /// <param Name="userId">The current user</param>
        /// <param Name="medicationClassId">Id of the Medication Class in the current context.</param>
        /// <returns>Populated MedicationClass</returns>
        public static MedicationClass SelectData(int userId, int medicationClassId)
        {
            // An unknown id gives an empty table, so the returned class has no row.
            MedicationDataSet.MedicationClassDataTable medicationClass = MedicationClassDAO.SelectData(medicationClassId);
            return new MedicationClass(userId, medicationClass);
        }

        /// <summary>
        /// Delete a medication class
        /// </summary>
        /// <param name="medicationClassId">Id of the Medication Class involved</param>
        public static void Delete(int medicationClassId)
        {
            MedicationClassDAO.Delete(medicationClassId);
        }

        /// <summary>
        /// Persists an updated DataSet to the database.  Separate from the get because you may have
        /// gotten the dataSet from some other source
        /// </summary>
        /// <param Name="medicationClass">object that contains the changed data you want to save</param>
        public static void UpdateData(MedicationClass medicationClass)
        {
            // Update any remaining data that was just added or modified
            MedicationClassDAO.UpdateData(medicationClass.DataTable);
        }
        
        /// <summary>
        /// The id to ignore lets a class being edited keep its own name without counting as a
        /// duplicate of itself.
        /// </summary>
        public static bool DoesMedicationClassNameExist(int customerId, int medicationClassIdToIgnore, string medicationClassName)
        {
            return MedicationClassDAO.DoesMedicationClassNameExist(customerId, medicationClassIdToIgnore, medicationClassName);
        }

        #endregion


    }
}
