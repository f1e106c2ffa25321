/*
 * Builds the script model for a variable panel by collecting expressions, stored variable values
 * and a subject's system values into an ExpressionGenerator, then adding project, interval and
 * variable group scripts from ScriptConsolidator. Get checks the caller only when a subject is
 * named, then hands off to GetModel. GetModel calls GetGenerator, which fills the generator from
 * data entry adapters in a fixed order and calls Generate last. The generator's group identities
 * and external group ids then decide which variable group script is produced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Business.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    public class ApiVariablePanelScriptController : ApiController
    {
        /// <summary>
        /// Secure is false, so requests without a subject reach GetModel with no login check; with
        /// a subject, Get does its own checks. Parameters missing from the matched route, such as
        /// encounterId, are bound from the query string.
        /// </summary>
        [CymeVikAuthorize(Secure = false)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int?}/variablepanelscript")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/sites/{siteId:int?}/intervals/{intervalId:int}/variablepanelscript")]
        public ApiVariablePanelScriptModel Get(int customerId, int projectId, int? subjectId = null,
            int? intervalId = null, int? encounterId = null, bool includeProjectVariableGroups = false) {
            // Without a subject the encounter id and project-group flag are dropped, so the model
            // holds only generic project and interval scripts.
            if (subjectId == null) { return GetModel(customerId, projectId, null, intervalId, null, false); }
            
            if (!WebApiUtils.Authenticate(Request)) { throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError()); }

            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
            // The subject must be reachable by the current user under the Subject role within this
            // project, or the request is refused.
            if (!securityContext.HasAnyAccess(securityContext.CustomerId, securityContext.UserId, projectId, null, subjectId,
                UserRole.Subject)) { throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError()); }
            // Refuses an encounter that belongs to another subject. A lookup that returns null
            // also fails, because the null-conditional yields null, which never equals a non-null
            // subjectId.
            if (encounterId != null && ServiceLocator<IEncounterServices>.Instance.GetWithNoChildren(projectId, subjectId.Value, encounterId.Value, null)?.SubjectId != subjectId)
            { throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError()); }

            return GetModel(customerId, projectId, subjectId, intervalId, encounterId, includeProjectVariableGroups);
        }

        /// <summary>
        /// Publishes the subject's identity fields as system variables. Enrollment fields are added
        /// only when an enrollment exists.
        /// </summary>
        private static void AddSystemVariables(ExpressionGenerator scriptGenerator, Subject subject) {
            scriptGenerator.AddVariableValue(SystemVariableEnum.ReferenceId.SystemVariableId, subject.ReferenceId);
            scriptGenerator.AddVariableValue(SystemVariableEnum.FirstName.SystemVariableId, subject.FirstName);
            scriptGenerator.AddVariableValue(SystemVariableEnum.MiddleInitial.SystemVariableId, subject.MiddleInitial);
            scriptGenerator.AddVariableValue(SystemVariableEnum.LastName.SystemVariableId, subject.LastName);
            if (subject.Enrollment != null) {
                scriptGenerator.AddVariableValue(SystemVariableEnum.ProjectSpecificId.SystemVariableId, subject.Enrollment.ProjectSubject.ProjectSpecificId);
                scriptGenerator.AddVariableValue(SystemVariableEnum.TreatmentCode.SystemVariableId, subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode);
                // Concatenating with an empty string turns the date into text, and a null date
                // becomes an empty string.
                scriptGenerator.AddVariableValue(SystemVariableEnum.ScreeningDate.SystemVariableId, subject.Enrollment.ProjectSubject.ScreeningDate + "");
                scriptGenerator.AddVariableValue(SystemVariableEnum.EnrollmentDate.SystemVariableId, subject.Enrollment.ProjectSubject.EnrollmentDate + "");
                scriptGenerator.AddVariableValue(SystemVariableEnum.SiteName.SystemVariableId, subject.Enrollment.ProjectSubject.SiteName);
            }
        }

        /// <summary>
        /// Feeds every adapter expression into a selector built over all variable groups. It
        /// returns only the expressions in the context for the groups named in
        /// displayVariableGroupIds.
        /// </summary>
        private static IEnumerable<VariableAssignmentExpression> GetExpressions(DataEntryDataSetAdapter adapter,
            IEnumerable<int> displayVariableGroupIds) {
            IList<IVariableGroupExt> variableGroups = adapter.GetVariableGroups();
            // Filtering keeps groups outside the displayed set known to the selector while leaving
            // them out of the returned context.
            IEnumerable<IVariableGroupExt> filteredVariableGroups = variableGroups.Where(v => displayVariableGroupIds.Contains(v.VariableGroupId));
            ExecutionExpressionSelector elector = new ExecutionExpressionSelector(variableGroups);
            
            foreach (KeyValuePair<string, VariableExpression> keyValuePair in adapter.Expressions)
            {
                elector.AddExpression(keyValuePair.Key, keyValuePair.Value, null);
            }

            ExecutionExpressionContext executionExpressionContext = elector.GetContext(filteredVariableGroups);
            return executionExpressionContext.Expressions;
        }

        private static ExpressionGenerator GetGenerator(int customerId, int projectId, int? intervalId, int? encounterId, int? subjectId,
            bool includeProjectVariableGroups)
        {
            IVariableValueProcessingService variableValueProcessingService = ServiceLocator<IVariableValueProcessingService>.Instance;
            ExpressionGenerator scriptGenerator = new ExpressionGenerator(false);

            // With no subject there is nothing to load, so an empty generator is generated and
            // returned.
            if (subjectId == null) { scriptGenerator.Generate(); return scriptGenerator; }
            Subject subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(-1, subjectId.Value);
 
            // Project-level groups are loaded for the subject, and every group the adapter returns
            // counts as displayed.
            if (includeProjectVariableGroups)
            {
                DataEntryDataSetAdapter adapter = variableValueProcessingService.GetForSubject(customerId, projectId, subjectId.Value, true, false);
                IEnumerable<int> displayVariableGroupIds = adapter.GetVariableGroups().Select(v => v.VariableGroupId);
                scriptGenerator.AddExpressions(GetExpressions(adapter, displayVariableGroupIds));
                scriptGenerator.AddVariableValues(adapter.GetVariableValues());
                scriptGenerator.AddVariableGroupIdentities(adapter.GetVariableGroups());
            }

            if (intervalId != null)
            {
                DataEntryDataSetAdapter adapter;
                // An existing encounter loads its saved data by encounter id. Otherwise a
                // new-encounter adapter is built from project, subject and interval.
                if (encounterId != null) { adapter = variableValueProcessingService.GetForExistingEncounter(null, customerId, encounterId.Value); }
                else { adapter = variableValueProcessingService.GetForNewEncounter(customerId, projectId, subjectId.Value, intervalId.Value); }
                // Only the groups the subject enters for this interval supply expressions, but
                // values and group identities come from every group in the adapter.
                List<int> displayVariableGroupIds = ServiceLocator<IIntervalServices>.Instance.GetSubjectEnteredVariableGroupIds(intervalId.Value);
                scriptGenerator.AddExpressions(GetExpressions(adapter, displayVariableGroupIds));
                scriptGenerator.AddVariableValues(adapter.GetVariableValues());
                scriptGenerator.AddVariableGroupIdentities(adapter.GetVariableGroups());
            }
            // System variables are added after the adapter values. Generate runs only once all
            // expressions and values are in place.
            AddSystemVariables(scriptGenerator, subject);

            scriptGenerator.Generate();
            return scriptGenerator;
        }

        private static ApiVariablePanelScriptModel GetModel(int customerId, int projectId, int? subjectId, int? intervalId, int? encounterId,
            bool includeProjectVariableGroups) {
            ExpressionGenerator generator = GetGenerator(customerId, projectId, intervalId, encounterId, subjectId, includeProjectVariableGroups);
            ScriptConsolidator consolidator = new ScriptConsolidator();
            // The project's cached data entry script is placed before the consolidated project
            // expressions.
            string dataEntry = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).DataEntryScript;
            string projectExpressions = dataEntry + consolidator.GetProjectExpressionScript(customerId, projectId, true);
            // With no interval, the interval script is an empty string.
            string intervalExpressions = intervalId == null ? "" : consolidator.GetIntervalExpressionScript(customerId, intervalId.Value, true);
            // Ids are passed as comma-separated text. For example, identities 3 and 7 become
            // "3,7".
            string variableGroups = consolidator.GetVariableGroupScript(string.Join(",", generator.VariableGroupIdentities),
                string.Join(",", generator.ExternalVariableGroupIds), true);
            return new ApiVariablePanelScriptModel(generator, projectExpressions, intervalExpressions, variableGroups);
        }
    }
}
