/*
 * Carries one external variable value to the API as its variable id and the untyped value, both
 * copied from the business object.
 */
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiExternalVariableValueModel
    {
        public ApiExternalVariableValueModel() { }
        public ApiExternalVariableValueModel(DataEntryExternalVariableValue externalValue)
        {
            Id = externalValue.VariableId;
            Value = externalValue.Value;
        }

        public int Id { get; set; }

        public object Value { get; set; }
    }
}
