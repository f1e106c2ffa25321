/*
 * Holds a read-only medication value type that implements IMedication, and a static class that
 * forwards medication queries and updates to MedicationDAO and MedicationFacade. The manager adds
 * no logic of its own beyond adapting the trade-name lookup. DoesTradeNameExist passes an id to
 * ignore and tests whether the DAO returned a value. SelectMedicationIdFromTradeName passes null
 * in that same argument position and returns the nullable id as it is.
 */
using System;
using CymeVik.Data.Facade;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Business;

namespace CymeVik.Business.MedicationsNS
{
    /// <summary>
    /// Every field is set once in the constructor and only read afterwards.
    /// </summary>
    public class MedicationImpl : IMedication
    {
        private readonly string _dataExportName;
        private readonly string _description;
        private readonly string _genericName;
        private readonly int _medicationId;
        private readonly string _tradeName;
        private readonly string _unitOfMeasure;

        public string DataExportName
        {
            get { return _dataExportName; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string GenericName
        {
            get { return _genericName; }
        }

        public int MedicationId
        {
            get { return _medicationId; }
        }

        public string TradeName
        {
            get { return _tradeName; }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
        }

        public MedicationImpl(int medicationId, string genericName, string tradeName, string description, string dataExportName, string unitOfMeasure)
        {
            _medicationId = medicationId;
            _genericName = genericName;
            _tradeName = tradeName;
            _description = description;
            _dataExportName = dataExportName;
            _unitOfMeasure = unitOfMeasure;
        }

        /// <summary>
        /// EntityId and Code are aliases of MedicationId and DataExportName, which meet the
        /// IMedication members.
        /// </summary>
        public int EntityId
        {
            get { return MedicationId; }
        }

        public string Name
        {
            // For example, generic name G and trade name T give "G (T)". A null name formats as
            // empty text.
            get { return String.Format("{0} ({1})", GenericName, TradeName); }
        }

        /// <summary>
        /// Always reports false, and any attempt to set it throws NotSupportedException.
        /// </summary>
        public bool HasData
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string Code
        {
            get { return this.DataExportName; }
        }
    }

    public static class MedicationManager
    {

        /// <summary>
        /// True exactly when the DAO returns a non-null id for this customer and trade name, with
        /// medicationIdToIgnore passed through.
        /// </summary>
        public static bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName)
        {
            return MedicationDAO.SelectMedicationIdFromTradeName(customerId, medicationIdToIgnore, tradeName).HasValue;
        }

        public static int? SelectMedicationIdFromTradeName(int customerId, string tradeName)
        {
            return MedicationDAO.SelectMedicationIdFromTradeName(customerId, null, tradeName);
        }

        /// <summary>
        /// A single medication comes through MedicationFacade, while the list comes straight from
        /// MedicationDAO as a typed data table.
        /// </summary>
        public static Medication SelectData(int userId, int medicationId)
        {
            return MedicationFacade.SelectData(userId, medicationId);

        }

        public static MedicationDataSet.MedicationDataTable SelectListData(int customerId, bool includeHasDataFlag)
        {
            return MedicationDAO.SelectListData(customerId, includeHasDataFlag);
        }

        public static string GetDataExportName(int medicationId)
        {
            return MedicationDAO.GetDataExportName(medicationId);
        }


        public static void Delete(int medicationId)
        {
            MedicationDAO.Delete(medicationId);
        }

        /// <summary>
        /// Updates go through MedicationFacade, while Delete above goes straight to MedicationDAO.
        /// </summary>
        public static void UpdateData(Medication medication)
        {
            MedicationFacade.UpdateData(medication);
        }
    }
}
