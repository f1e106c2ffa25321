/*
 * Declares the per-customer medication catalogue: get, list, update and delete medications, list
 * classes and class links, and look up by trade name.
 */
using System.Collections.Generic;
using CymeVik.Business.Medications;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IMedicationServices
	{
		void Delete(int medicationId);

		Medication Get(int medicationId);

		bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName);

		List<MedicationClass> GetAllClassesForCustomer(int customerId);

		List<Medication> GetAllForCustomer(int customerId, SqlContext context = null);

		List<MedicationClassMedication> GetAllMedicationClassMedicationsForCustomer(int customerId, SqlContext context = null);

		/// <summary>
		/// Returns a nullable id, so a trade name with no match can come back as null.
		/// </summary>
		int? GetMedicationIdFromTradeName(int customerId, string tradeName);

		/// <summary>
		/// The two Update overloads take Medication types from different namespaces, MedicationsNS
		/// and Medications; which one runs depends on the static type the caller holds.
		/// </summary>
		void Update(MedicationsNS.Medication medication);

		void Update(Medication medication);
	}
}
