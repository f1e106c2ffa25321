/*
 * Saves a medication class by passing the DataTable it carries straight to MedicationClassDAO,
 * with nothing else checked or changed here.
 */
using System.Data;

using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl
{
    public class MedicationClassServices : IMedicationClassServices
    {
        #region Public Methods

        /// <summary>
        /// Updates a medication class.
        /// </summary>
        public void Update(MedicationClass medicationClass)
        {
            MedicationClassDAO.UpdateData(medicationClass.DataTable);
        }

        #endregion
    }
}
