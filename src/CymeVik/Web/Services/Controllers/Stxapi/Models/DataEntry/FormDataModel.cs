/*
 * Builds the data-entry form payload, converting each variable group status and each external
 * variable value into its API model.
 */
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class FormDataModel
    {
        public IList<ExternalVariableValueModel> ExternalVariableValues { get; set; }
        public IList<VariableGroupStatusModel> VariableGroupStatuses { get; set; }
        public FormDataModel() { }
        public FormDataModel(DataEntryEncounter encounter)
        {
            // A null source collection leaves the matching property null rather than an empty
            // list.
            if (encounter.ExternalVariableValues != null)
            {
                this.ExternalVariableValues = encounter.ExternalVariableValues.Select(v => new ExternalVariableValueModel(v)).ToList();
            }
            if (encounter.VariableGroupStatuses != null)
            {
                this.VariableGroupStatuses = encounter.VariableGroupStatuses.Select(v => new VariableGroupStatusModel(v)).ToList();
            }
        }
        /// <summary>
        /// When the model is built from a project subject, only group statuses are filled and
        /// ExternalVariableValues stays null.
        /// </summary>
        public FormDataModel(ProjectSubject projectSubject)
        {
            if (projectSubject.VariableGroupStatuses != null)
            {
                this.VariableGroupStatuses = projectSubject.VariableGroupStatuses.Select(v => new VariableGroupStatusModel(v)).ToList();
            }
        }
    }
}
