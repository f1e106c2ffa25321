/*
 * Carries the form data of an encounter or of a project subject as API lists. Each list is built
 * from the matching business object by converting each item into its API model.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiFormDataModel
    {
        public ApiFormDataModel() {}
        public ApiFormDataModel(DataEntryEncounter encounter)
        { 
            // A list is built only when its source is non-null, so a null source leaves the
            // property null rather than empty. The ProjectSubject constructor never sets
            // ExternalVariableValues.
            if (encounter.ExternalVariableValues != null)
                ExternalVariableValues = encounter.ExternalVariableValues
                    .Select(v => new ApiExternalVariableValueModel(v))
                    .ToList();
            if (encounter.VariableGroupStatuses != null)
                VariableGroupStatuses = encounter.VariableGroupStatuses
                    .Select(v => new ApiVariableGroupStatusModel(v))
                    .ToList();
        }
        public ApiFormDataModel(ProjectSubject projectSubject)
        {
            if (projectSubject.VariableGroupStatuses != null)
                VariableGroupStatuses = projectSubject.VariableGroupStatuses
                    .Select(v => new ApiVariableGroupStatusModel(v))
                    .ToList();
        }

        public IList<ApiExternalVariableValueModel> ExternalVariableValues { get; set; }

        public IList<ApiVariableGroupStatusModel> VariableGroupStatuses { get; set; }
    }
}
