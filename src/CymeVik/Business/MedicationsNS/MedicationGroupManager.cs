using System.Data;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.MedicationsNS
{
    /// <summary>
    /// Summary description for MedicationGroupManager.
    /// </summary>
    public static class MedicationGroupManager
    {
        #region Public Methods

        /// <summary>
        /// The copy is made entirely in the DAO.
        /// </summary>
        public static void Copy(int userId, int customerId, int medicationGroupId)
        {
            MedicationGroupDAO.Copy(userId, customerId, medicationGroupId);
        }
        
        /// <summary>
        /// Acquire a list of data to populate the search screen drop down list
        /// </summary>
        /// <param Name="projectId">Id of the Project in the current context.</param>
        /// <returns>Populated Medication Group Data Table</returns>
        public static MedicationGroupDataSet.MedicationGroupDataTable SelectListData(int projectId)
        {
            return MedicationGroupDAO.SelectListData(projectId);
        }

        /// <summary>
        /// Acquire a complete DataSet of all data in the database for the given criteria
        /// </summary>
        /// <param Name="userId">Id of the current user</param>
        /// <param Name="medicationGroupId">Id of the Medication Group in the current context.</param>
        /// <returns>Populated MedicationGroup</returns>
        public static MedicationGroup SelectData(int userId, int medicationGroupId)
        {
            // Loads the group together with its member medications through the facade, so that
            // LoadMedicationsDictionary can fill the members.
            MedicationGroupDataSet medicationGroup =
                MedicationGroupFacade.SelectMedicationGroupData(medicationGroupId);
            return new MedicationGroup(userId, medicationGroup);
        }
        
        public static string GetDataExportName(int medicationGroupId)
        {
            return MedicationGroupDAO.GetDataExportName(medicationGroupId);
        }
        

        /// <summary>
        /// Delete all of the records and sub records for a medication group
        /// </summary>
        /// <param Name="medicationGroupId">Id of the Medication Group involved</param>
        public static void Delete(int medicationGroupId)
        {
            // Deletes the group with its sub records directly in the database, without going
            // through a loaded data set.
            MedicationGroupDAO.Delete(medicationGroupId);
        }

        /// <summary>
        /// Persists an updated DataSet to the database.  Separate from the get because you may have
        /// gotten the dataset from some other source
        /// </summary>
        /// <param Name="medicationGroup">object that contains the changed data you want to save</param>
        public static void UpdateData(MedicationGroup medicationGroup)
        {
            MedicationGroupFacade.UpdateData(medicationGroup);
        }

        #endregion


    }
}
