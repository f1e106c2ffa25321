/*
 * Carries one external variable's id and untyped value, copied from a
 * DataEntryExternalVariableValue; the empty constructor leaves Id at 0 and Value null.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class ExternalVariableValueModel
    {
        public int Id { get; set; }
        public object Value { get; set; }

        public ExternalVariableValueModel()
        {
        }

        public ExternalVariableValueModel(DataEntryExternalVariableValue externalValue)
        {
            Id = externalValue.VariableId;
            Value = externalValue.Value;
        }
    }
}
