/*
 * Medication and medication class reads and saves for a customer, each delegating to a DAO or to
 * MedicationFacade. The optional SqlContext parameters are passed on to the DAO, so callers can
 * run those reads in their own context. Of the two Update overloads, one saves through
 * MedicationFacade.UpdateData and the other, for Medications.Medication, through
 * MedicationDAO.Save.
 */
#region Using Directives

using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Medications;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;

#endregion

namespace CymeVik.Business.Services.Impl
{
    public class MedicationServices:IMedicationServices
    {
        public void Delete(int medicationId)
        {
            MedicationDAO.Delete(medicationId);
        }

        public Medications.Medication Get(int medicationId)
        {
            return MedicationDAO.GetByKey(medicationId, 0);
        }

        public List<Medications.Medication> GetAllForCustomer(int customerId, SqlContext context = null)
        {
            return MedicationDAO.GetAllForCustomer(customerId, context);
        }

        public List<Medications.MedicationClass> GetAllClassesForCustomer(int customerId)
        {
            return MedicationClassDAO.GetAllForCustomer(customerId);
        }

        public List<Medications.MedicationClassMedication> GetAllMedicationClassMedicationsForCustomer(int customerId, SqlContext context = null)
        {
            return MedicationClassDAO.GetAllMedicationClassMedicationsForCustomer(customerId, context);
        }

        public int? GetMedicationIdFromTradeName(int customerId, string tradeName)
        {
            return CymeVik.Data.Dao.MedicationDAO.SelectMedicationIdFromTradeName(customerId, null, tradeName);
        }

        /// <summary>
        /// Returns true when a medication other than medicationIdToIgnore already has this trade
        /// name for the customer. It uses the same lookup as GetMedicationIdFromTradeName, which
        /// passes no id to ignore.
        /// </summary>
        public bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName)
        {
            var nullableMedicationId = CymeVik.Data.Dao.MedicationDAO.SelectMedicationIdFromTradeName(customerId, medicationIdToIgnore, tradeName);
            return nullableMedicationId != null;
        }

        public void Update(Medication medication)
        {
            MedicationFacade.UpdateData(medication);
        }

        public void Update(Medications.Medication medication)
        {
            MedicationDAO.Save(medication);
        }
    }
}
