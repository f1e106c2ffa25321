using CymeVik.Business.Medications;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Medication catalogue operations, scoped by customer where the signature takes one.
  /// </summary>
  public interface IMedicationServices
  {
    /// <summary>
    /// Removes a medication by its id alone, with no customer id to check ownership against.
    /// </summary>
    void Delete(int medicationId);

    /// <summary>
    /// Loads a medication by its id alone, with no customer id passed.
    /// </summary>
    Medication Get(int medicationId);

    /// <summary>
    /// Determines if a medication already has a trade name with the given name.
    /// </summary>
    /// <param name="customerId">The customer id that owns the medications.</param>
    /// <param name="medicationIdToIgnore">The medication id to ignore so that when a name has to be unique and we're updating the medication is allows itself to use its own name.</param>
    /// <param name="tradeName">The trade name to compare against</param>
    /// <returns>True if one exists, false otherwise.</returns>
    bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName);

    /// <summary>
    /// Gets a list of all medication classes owned by the customer
    /// </summary>
    /// <param name="customerId">The customer id that owns the medications.</param>
    /// <returns>Empty list or full list.</returns>
    List<MedicationClass> GetAllClassesForCustomer(int customerId);

    /// <summary>
    /// Gets a list of all available medications for the customer id
    /// </summary>
    /// <param name="customerId">The customer to get medications for.</param>
    /// <param name="context">The context to work under.  By default, this is null (shared mode)</param>
    /// <returns>Empty or populated list of medications.</returns>
    List<Medication> GetAllForCustomer(int customerId, SqlContext context = null);

    /// <summary>
    /// Returns all ClassMedications for all classes.
    /// </summary>
    /// <param name="customerId">The customer id.  Used to validate the results.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>A medication classmedication list.</returns>
    List<MedicationClassMedication> GetAllMedicationClassMedicationsForCustomer(int customerId, SqlContext context = null);

    /// <summary>
    /// Nullable return: null means no medication carries that trade name for this customer.
    /// </summary>
    int? GetMedicationIdFromTradeName(int customerId, string tradeName);

    /// <summary>
    /// Inserts or updates the given medication.
    /// </summary>
    /// <param name="medication">The medication to save.</param>
    void Update(MedicationsNS.Medication medication);
    /// <summary>
    /// Second overload for the Medications.Medication type. The compiler picks between the two
    /// Update overloads by the argument's type, so both types must stay distinct.
    /// </summary>
    void Update(Medications.Medication medication);
  }
}
