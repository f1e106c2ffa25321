/*
 * Carries one external variable's id and value, copied from a DataEntryExternalVariableValue. The
 * parameterless constructor leaves Id at 0 and Value null.
 */
using System;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Models.DataEntry
{
	public class ExternalVariableValueModel
    {
        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// Typed Object so a value of any variable type is held without conversion.
        /// </summary>
        public Object Value { get; set; }

        #endregion Properties

        #region Constructors

        public ExternalVariableValueModel()
        {
        }

        public ExternalVariableValueModel(DataEntryExternalVariableValue externalValue)
        {
            Id = externalValue.VariableId;
            Value = externalValue.Value;
        }
        #endregion Constructors
    }
}
