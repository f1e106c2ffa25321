using System.Collections.Generic;

using CymeVik.Business.Data.Dao.Medications;
using CymeVik.Business.Medications;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;

namespace CymeVik.Business.Services.Impl
{
    public class MedicationServices : IMedicationServices
    {
        /// <summary>
        /// Deletes a single medication.
        /// </summary>
        public void Delete(int medicationId)
        {
            MedicationDAO.Delete(medicationId);
        }

        /// <summary>
        /// Gets a medication by ID.
        /// </summary>
        public Medication Get(int medicationId)
        {
            return MedicationDAO.GetByKey(medicationId, 0);
        }

        /// <summary>
        /// Gets all medications for a customer.
        /// </summary>
        public List<Medication> GetAllForCustomer(int customerId, SqlContext context = null)
        {
            // A null context is passed through unchanged, and the data-access layer decides how to
            // handle it.
            return MedicationDAO.GetAllForCustomer(customerId, context);
        }

        /// <summary>
        /// Gets all medication classes for a customer.
        /// </summary>
        public List<MedicationClass> GetAllClassesForCustomer(int customerId)
        {
            return MedicationClassDAO.GetAllForCustomer(customerId);
        }

        /// <summary>
        /// Gets all medication class medications for a customer.
        /// </summary>
        public List<MedicationClassMedication> GetAllMedicationClassMedicationsForCustomer(int customerId, CymeVik.Data.Core.SqlContext context = null)
        {
            return MedicationClassDAO.GetAllMedicationClassMedicationsForCustomer(customerId, context);
        }

        /// <summary>
        /// Looks up the ID of a medication by trade name; null is passed for the ID to ignore, so
        /// no medication is left out.
        /// </summary>
        public int? GetMedicationIdFromTradeName(int customerId, string tradeName)
        {
            return CymeVik.Data.Dao.MedicationDAO.SelectMedicationIdFromTradeName(customerId, null, tradeName);
        }

        /// <summary>
        /// True when a medication other than medicationIdToIgnore already has this trade name, for
        /// uniqueness checks when saving.
        /// </summary>
        public bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName)
        {
            return CymeVik.Data.Dao.MedicationDAO.SelectMedicationIdFromTradeName(customerId, medicationIdToIgnore, tradeName) != null;
        }

        /// <summary>
        /// Updates a medication.
        /// </summary>
        public void Update(MedicationsNS.Medication medication)
        {
            MedicationFacade.UpdateData(medication);
        }

        /// <summary>
        /// Updates a medication.
        /// </summary>
        public void Update(Medication medication)
        {
            MedicationDAO.Save(medication);
        }
    }
}
