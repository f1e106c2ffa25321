/*
 * Carries one data-entry encounter for the web services layer, copying its id, date, timestamps
 * and interval from a DataEntryEncounter and building a FormDataModel from the same encounter. The
 * parameterless constructor leaves every property at its default, with both nullable dates null.
 */
using System;
using CymeVik.Business.Intervals;

namespace CymeVik.Web.Services.Models.DataEntry
{
	public class EncounterModel
    {
        #region Properties

        public int Id { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// The mapping constructor never sets DateChangeReason or DefaultChangeReason, so they stay
        /// null unless assigned afterwards.
        /// </summary>
        public string DateChangeReason { get; set; }

        public string DefaultChangeReason { get; set; }

        public DateTime? CreateDate { get; set; }

        public FormDataModel FormData { get; set; }

        public int IntervalId { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        #endregion Properties

        #region Constructors

        public EncounterModel()
        {

        }
        public EncounterModel(DataEntryEncounter encounter)
        {
            Id = encounter.EncounterId;
            Date = encounter.EncounterDate;
            CreateDate = encounter.CreateDate;
            // FormData is built from the whole encounter rather than copied from one field.
            FormData = new FormDataModel(encounter);
            IntervalId = encounter.IntervalId;
            LastUpdateDate = encounter.LastUpdateDate;
        }

        #endregion Constructors
    }
}
