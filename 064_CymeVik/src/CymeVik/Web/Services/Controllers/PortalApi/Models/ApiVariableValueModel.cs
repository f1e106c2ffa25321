/*
 * Carries one variable's value for the portal API and can be filled from a DataEntryVariableValue.
 * That constructor never sets FileId or ChangeReason, so they stay null unless assigned.
 */
using System;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiVariableValueModel
    {
        #region Constructors

        public ApiVariableValueModel() { }

        public ApiVariableValueModel(DataEntryVariableValue variableValue)
        {
            Id = variableValue.VariableId;
            Value = variableValue.Value;
            Collected = variableValue.Collected;
            // A missing LastUpdateDate becomes DateTime.MinValue, so callers always get a date
            // rather than null.
            LastUpdateDate = variableValue.LastUpdateDate ?? DateTime.MinValue;
        }

        #endregion

        #region Public Properties

        public int Id { get; set; }

        public object Value { get; set; }

        public string FileId { get; set; }

        public string ChangeReason { get; set; }

        public bool Collected { get; set; }

        public DateTime LastUpdateDate { get; set; }

        #endregion
    }
}
