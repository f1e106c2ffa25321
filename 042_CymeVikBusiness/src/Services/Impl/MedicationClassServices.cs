/*
 * Saves a medication class by passing its DataTable to MedicationClassDAO.UpdateData, with no
 * other processing.
 */
using CymeVik.Business.Medications;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
    public class MedicationClassServices : IMedicationClassServices
    {
        public void Update(CymeVik.Business.MedicationsNS.MedicationClass medicationClass)
		{
			MedicationClassDAO.UpdateData(medicationClass.DataTable);
		}
    }
}
