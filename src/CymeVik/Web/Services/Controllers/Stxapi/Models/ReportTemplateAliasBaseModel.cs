/*
 * Adds alias definitions to the script model. Each alias entry is copied into a
 * ReportTemplateAliasBase.AliasDefinition when a subclass populates its template.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Reports.Analysis;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateAliasBaseModel : ReportTemplateScriptModel
    {
        public class AliasDefinitionModel
        {
            public string Alias { get; set; }
            public string Collection { get; set; }
            public string Expression { get; set; }
            public string UserDefinedFunctions { get; set; }
        }

        public IEnumerable<AliasDefinitionModel> Aliases { get; set; }

        /// <summary>
        /// This returns a bare ReportTemplateAliasBase without populating it, so the script, ids
        /// and aliases are not copied. Each subclass shown overrides this method and populates its
        /// own template type.
        /// </summary>
        public override ReportTemplateScript ToBusinessObject(int customerId, int projectId)
        {
            return new ReportTemplateAliasBase();
        }

        /// <summary>
        /// This method hides the base PopulateBusinessObject instead of overriding it, so the
        /// static type of the template argument decides which one runs.
        /// </summary>
        protected void PopulateBusinessObject(int customerId, int projectId, ReportTemplateAliasBase template)
        {
            base.PopulateBusinessObject(customerId, projectId, template);
            // A null Aliases stays null and does not become an empty list.
            template.Aliases = Aliases == null ? null : Aliases.Select(a => new ReportTemplateAliasBase.AliasDefinition(a.Alias, a.Collection, a.Expression, a.UserDefinedFunctions)).ToList();
        }
    }
}
