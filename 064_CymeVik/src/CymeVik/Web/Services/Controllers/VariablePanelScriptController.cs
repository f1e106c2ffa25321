/*
 * Web API endpoint that builds the data-entry script model for a variable panel. Get checks access
 * only when a subject is given and then calls GetModel. GetModel asks GetGenerator to fill an
 * ExpressionGenerator with expressions, variable values and variable group identities from the
 * project-level and interval or encounter data sets, plus the subject's system variables. It then
 * combines the generated result with project, interval and variable-group scripts from
 * ScriptConsolidator. Without a subject the generator receives nothing, but Generate is still
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using NLog;
using CymeVik.Business.Metadata.Utils;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables.ValueProcessor;
using static CymeVik.Common.Core.Assemblies;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    public class VariablePanelScriptController : ApiController
    {
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false)]
        public VariablePanelScriptModel Get(int customerId, int projectId, int? subjectId = null, int? intervalId = null, int? encounterId = null, bool includeProjectVariableGroups = false)
        {
            // Without a subject no authentication or permission check is made. The encounter is
            // dropped and project variable groups are forced off, but intervalId is still passed
            // on, so the interval script is still built.
            if (!subjectId.HasValue)
                return GetModel(customerId, projectId, null, intervalId, null, false);

            if (!WebApiUtils.Authenticate(Request)) // Can only issue script when looking at specific subject, even if project-level variables are not included.
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            var userSecurityContext = CymeVikPrincipal.Current.SecurityContext;
            // The caller must hold SubjectDataEntry access for this customer, project and subject.
            if (!userSecurityContext.HasAnyAccess(true, true, false, customerId, userSecurityContext.UserId, projectId, null, subjectId, UserPermission.SubjectDataEntry))
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            // The encounter must belong to the requested subject. If the lookup returns null, the
            // null-conditional yields a null SubjectId, which differs from subjectId, so a missing
            // encounter is rejected too.
            if (encounterId.HasValue && ServiceLocator<IEncounterServices>.Instance.GetWithNoChildren(projectId, subjectId.Value, encounterId.Value, null)?.SubjectId != subjectId)
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());

            return GetModel(customerId, projectId, subjectId, intervalId, encounterId, includeProjectVariableGroups);
        }

        /// <summary>
        /// Adds the subject's identity fields as system variable values. The enrollment fields are
        /// added only when Enrollment is non-null, and the two dates are passed as strings produced
        /// by ToString.
        /// </summary>
        private static void AddSystemVariables(ExpressionGenerator scriptGenerator, Subject subject)
        {
            // These system variables aren't included as part of the variables in the projects, we just need them.
            scriptGenerator.AddVariableValue(SystemVariableEnum.ReferenceId.SystemVariableId, subject.ReferenceId);
            scriptGenerator.AddVariableValue(SystemVariableEnum.FirstName.SystemVariableId, subject.FirstName);
            scriptGenerator.AddVariableValue(SystemVariableEnum.MiddleInitial.SystemVariableId, subject.MiddleInitial);
            scriptGenerator.AddVariableValue(SystemVariableEnum.LastName.SystemVariableId, subject.LastName);

            if (subject.Enrollment != null)
            {
                scriptGenerator.AddVariableValue(SystemVariableEnum.ProjectSpecificId.SystemVariableId, subject.Enrollment.ProjectSubject.ProjectSpecificId);
                scriptGenerator.AddVariableValue(SystemVariableEnum.TreatmentCode.SystemVariableId, subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode);
                scriptGenerator.AddVariableValue(SystemVariableEnum.ScreeningDate.SystemVariableId, subject.Enrollment.ProjectSubject.ScreeningDate.ToString());
                scriptGenerator.AddVariableValue(SystemVariableEnum.EnrollmentDate.SystemVariableId, subject.Enrollment.ProjectSubject.EnrollmentDate.ToString());
                scriptGenerator.AddVariableValue(SystemVariableEnum.SiteName.SystemVariableId, subject.Enrollment.ProjectSubject.SiteName);
            }
        }

        /// <summary>
        /// Builds the selector over every group in the adapter and feeds it every expression, then
        /// narrows the context to the requested group ids. For example, with adapter groups 1, 2
        /// and 3 and displayVariableGroupIds {2}, only the context for group 2 supplies
        /// expressions.
        /// </summary>
        private static IEnumerable<VariableAssignmentExpression> GetExpressions(DataEntryDataSetAdapter adapter, IEnumerable<int> displayVariableGroupIds)
        {
            var outVariableGroups = adapter.GetVariableGroups();
            // Only include expression from project variables groups requested by the client.
            var displayVariableGroups = outVariableGroups.Where(v => displayVariableGroupIds.Contains(v.VariableGroupId));

            var selector = new ExecutionExpressionSelector(outVariableGroups);

            foreach (var exp in adapter.Expressions)
            {
                selector.AddExpression(exp.Key, exp.Value, null);
            }

            return selector.GetContext(displayVariableGroups).Expressions;
        }

        /// <summary>
        /// Collects project-level data when requested and interval data when an interval is given,
        /// both only when there is a subject. Either block can be skipped independently, and the
        /// subject's system variables are always added last.
        /// </summary>
        private static ExpressionGenerator GetGenerator(int customerId, int projectId, int? intervalId, int? encounterId, int? subjectId, bool includeProjectVariableGroups)
        {
            var varSvc = ServiceLocator<IVariableValueProcessingService>.Instance;
            var gen = new ExpressionGenerator(false);

            if (subjectId.HasValue)
            {
                // The subject is loaded before either data set so that AddSystemVariables can use
                // it at the end.
                var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(-1, subjectId.Value, false, false, null, null);

                if (includeProjectVariableGroups)
                {
                    var projectAdapter = varSvc.GetForSubject(customerId, projectId, subjectId.Value, true, false); // Loads the variable data in the set (values and expressions), but not the metadata.

                    // Every project group id is passed as a display id, so no project-level
                    // expression is filtered out.
                    var projectVarGroupIds = projectAdapter.GetVariableGroups().Select(v => v.VariableGroupId); // Returns all groups, even if have no variables.
                    gen.AddExpressions(GetExpressions(projectAdapter, projectVarGroupIds));
                    gen.AddVariableValues(projectAdapter.GetVariableValues()); // Variable values are always needed regardless of metadata.
                    gen.AddVariableGroupIdentities(projectAdapter.GetVariableGroups()); // All variable groups are needed to populate the templates at the client.
                }

                if (intervalId.HasValue)
                {
                    DataEntryDataSetAdapter intervalAdapter;
                    // An existing encounter loads its saved data set, and intervalId is then used
                    // only for the group ids and the interval script. Without an encounter, a
                    // new-encounter data set is built for the interval.
                    if (encounterId.HasValue)
                    {
                        intervalAdapter = varSvc.GetForExistingEncounter(null, customerId, encounterId.Value, false);
                    }
                    else
                    {
                        intervalAdapter = varSvc.GetForNewEncounter(customerId, projectId, subjectId.Value, intervalId.Value, false);
                    }

                    // Only the subject-entered groups select expressions, while values and
                    // identities below come from all of the interval's groups.
                    var subjectVarGroupIds = ServiceLocator<IIntervalServices>.Instance.GetSubjectEnteredVariableGroupIds(intervalId.Value); // Subject delivers variable groups.
                    gen.AddExpressions(GetExpressions(intervalAdapter, subjectVarGroupIds));
                    gen.AddVariableValues(intervalAdapter.GetVariableValues());
                    gen.AddVariableGroupIdentities(intervalAdapter.GetVariableGroups()); // All interval variable groups are needed to populate the templates at the client.
                }

                AddSystemVariables(gen, subject);
            }

            // Generate runs after every addition, including when nothing was added.
            gen.Generate();

            return gen;
        }

        /// <summary>
        /// The generator must be built first, because its group identities and external group ids
        /// feed the variable-group script.
        /// </summary>
        private static VariablePanelScriptModel GetModel(int customerId, int projectId, int? subjectId, int? intervalId, int? encounterId, bool includeProjectVariableGroups)
        {
            var gen = GetGenerator(customerId, projectId, intervalId, encounterId, subjectId, includeProjectVariableGroups);

            var map = new ScriptConsolidator();
            // The cached project data-entry script is concatenated directly with the consolidated
            // project expression script.
            var projectScript = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).DataEntryScript + map.GetProjectExpressionScript(customerId, projectId, true);
            // When there is no interval, an empty string stands in for the interval script.
            var intervalScript = !intervalId.HasValue ? "" : map.GetIntervalExpressionScript(customerId, intervalId.Value, true);
            // Only the identity values are kept and passed as a list, together with the
            // generator's external group ids.
            var identitiesArray = gen.VariableGroupIdentities.Select(identity => identity.Value).ToList();
            var variableGroupScript = map.GetVariableGroupScript(identitiesArray, gen.ExternalVariableGroupIds, true);
            var model = new VariablePanelScriptModel(gen, projectScript, intervalScript, variableGroupScript);
            return model;
        }
    }
}
