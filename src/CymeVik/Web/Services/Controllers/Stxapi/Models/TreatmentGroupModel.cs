/*
 * Copies a treatment group's id, code, names, weight and last update time from the business object
 * into a flat model. The parameterless constructor leaves every field at its default.
 */
using System;
using CymeVik.Business.Randomization;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class TreatmentGroupModel
    {
        #region Properties

        public int Id { get; set; }

        public string Code { get; set; }
        
        public string DisplayName { get; set; }

        public string Name { get; set; }

        public int Weight { get; set; }

        public DateTime LastUpdateDate { get; set; }
        #endregion Properties

        #region Constructors

        public TreatmentGroupModel() { }

        public TreatmentGroupModel(TreatmentGroup treatmentGroup)
        {
            Id = treatmentGroup.TreatmentGroupId;
            // The model's property names differ from their sources: Code comes from TreatmentCode,
            // Name from TreatmentName and Weight from TreatmentWeight.
            Code = treatmentGroup.TreatmentCode;
            DisplayName = treatmentGroup.DisplayName;
            Name = treatmentGroup.TreatmentName;
            Weight = treatmentGroup.TreatmentWeight;
            LastUpdateDate = treatmentGroup.LastUpdateDate;
        }

        #endregion Constructors
    }
}
