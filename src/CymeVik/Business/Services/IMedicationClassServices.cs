/*
 * Declares one member, Update, which accepts a MedicationClass and returns nothing, so callers get
 * no result value from it.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
  public interface IMedicationClassServices
  {
    void Update(MedicationClass medicationClass);
  }
}
