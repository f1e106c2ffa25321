/*
 * Maps a medication between the Medication business object and its API shape. The constructor
 * copies fields out of a Medication, and ToBusinessObject builds a new Medication from this
 * model's values. Code carries the business object's DataExportName, and Id carries MedicationId.
 */
using System;
using CymeVik.Business.Medications;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class MedicationModel
    {
        #region Properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string GenericName { get; set; }

        public int Id { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public string TradeName { get; set; }

        public string UnitOfMeasure { get; set; }

        #endregion Properties

        #region Constructors

        public MedicationModel() { }

        public MedicationModel(Medication medication)
        {
            this.Code = medication.DataExportName;
            this.Description = medication.Description;
            this.GenericName = medication.GenericName;
            this.Id = medication.MedicationId;
            this.LastUpdateDate = medication.LastUpdateDate;
            this.TradeName = medication.TradeName;
            this.UnitOfMeasure = medication.UnitOfMeasure;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The model's own Id is never read here: MedicationId comes only from the mediationId
        /// argument, so passing null leaves it at whatever a new Medication starts with.
        /// </summary>
        public Medication ToBusinessObject(bool isUpdate, int? mediationId)
        {
            var med = new Medication();

            if (isUpdate)
            {
                // Reset runs before any field is assigned, so the id and field values set below
                // take effect after it.
                med.Reset();
            }

            if (mediationId != null)
            {
                med.MedicationId = mediationId.Value;
            }

            med.DataExportName = this.Code;
            med.Description = this.Description;
            med.GenericName = this.GenericName;
            med.LastUpdateDate = this.LastUpdateDate;
            med.TradeName = this.TradeName;
            med.UnitOfMeasure = this.UnitOfMeasure;

            return med;
        }

        #endregion Public Methods
    }
}
