/*
 * Builds the script payload for a variable panel. The payload combines a generated expression set
 * and variable values with the project, interval and variable-group scripts. Get has two paths.
 * Without a subject, it returns before any explicit authentication and builds a model from the
 * project and optional interval only. With a subject, it runs the following checks in order and
 * throws Unauthorized on the first failure: it authenticates the request, checks subject view
 * access, confirms the project belongs to the route's customer, and, if an encounter id is given,
 * confirms the encounter is in the subject's follow-up schedule. GetModel then calls GetGenerator.
 * GetGenerator loads project-level and interval-level adapters and adds their expressions, values
 * and group identities to an ExpressionGenerator. It then adds the subject's system variables and
 * generates. Finally GetModel concatenates the cached and consolidated scripts into the model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.VariablePanel;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiVariablePanelScriptController : ApiController
    {
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int?}/variablepanelscript")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/sites/{siteId:int?}/intervals/{intervalId:int}/variablepanelscript")]
        public ApiVariablePanelScriptModel Get(int customerId, int projectId, int? subjectId = null, int? intervalId = null,
                                               int? encounterId = null, bool includeProjectVariableGroups = false)
        {
            // The subject-less path passes a null encounter and false for project groups, whatever
            // the request sent. The generator is therefore generated with no subject, adapter or
            // system-variable data added.
            if (subjectId == null)
            {
                return GetModel(customerId, projectId, null, intervalId, null, false);
            }

            // Every check below throws the same Unauthorized error, so the response does not
            // reveal which check failed.
            if (!WebApiUtils.Authenticate(Request))
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            // The customer for the access check comes from the session, not the route. The route's
            // customerId is verified separately against the project's owner just below.
            if (!securityContext.HasAnyAccess(true, true, false, CymeVikPrincipal.Current.Session.CustomerId, securityContext.UserId, projectId, null, subjectId, UserPermission.ViewSubjectData))
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
            // A route whose customerId differs from the project's cached CustomerId is rejected.
            // For example, project 12 owned by customer 3 fails when requested under customer 4.
            if (ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).CustomerId != customerId)
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
            // An encounterId is accepted only if it appears among this subject's follow-up
            // encounters. Informational intervals are not filtered out of that check.
            if (encounterId != null && !ServiceLocator<ICustomPortalServices>.Instance.GetEncounterSchedule(projectId, subjectId.Value)
                    .IntervalEncounterCollection.FollowUpEncounters.Any(v => v.EncounterId == encounterId.Value))
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
            return GetModel(customerId, projectId, subjectId, intervalId, encounterId, includeProjectVariableGroups);
        }

        /// <summary>
        /// ReferenceId and the name fields are always added. Project-specific id, treatment code,
        /// screening and enrollment dates, and site name are added only when the subject has an
        /// Enrollment.
        /// </summary>
        private static void AddSystemVariables(ExpressionGenerator scriptGenerator, Subject subject)
        {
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

        private static IEnumerable<VariableAssignmentExpression> GetExpressions(DataEntryDataSetAdapter adapter, IEnumerable<int> displayVariableGroupIds)
        {
            // The selector is given every group from the adapter and every adapter expression. The
            // context is then requested only for the displayed subset, and its expressions are
            // returned.
            var allVariableGroups = adapter.GetVariableGroups();
            // Where is lazy, and Contains enumerates displayVariableGroupIds once for each group
            // it tests.
            var variableGroups = allVariableGroups.Where(v => displayVariableGroupIds.Contains(v.VariableGroupId));

            var expressions = new ExecutionExpressionSelector(allVariableGroups);
            foreach (var pair in adapter.Expressions)
            {
                expressions.AddExpression(pair.Key, pair.Value);
            }

            var context = expressions.GetContext(variableGroups);
            return context.Expressions;
        }

        private static ExpressionGenerator GetGenerator(int customerId, int projectId, int? intervalId, int? encounterId, int? subjectId, bool includeProjectVariableGroups)
        {
            var variableValues = ServiceLocator<IVariableValueProcessingService>.Instance;
            var generator = new ExpressionGenerator(false);
            if (subjectId != null)
            {
                // The subject is loaded once and used only when the system variables are added at
                // the end of this branch.
                var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(-1, subjectId.Value, false, false);
                if (includeProjectVariableGroups)
                {
                    // The project adapter's own group ids are used as the display set, so every
                    // project-level group is treated as displayed.
                    var projectAdapater = variableValues.GetForSubject(customerId, projectId, subjectId.Value, true, false);
                    var projectVariableGroupIds = projectAdapater.GetVariableGroups().Select(v => v.VariableGroupId);
                    generator.AddExpressions(GetExpressions(projectAdapater, projectVariableGroupIds));
                    generator.AddVariableValues(projectAdapater.GetVariableValues());
                    generator.AddVariableGroupIdentities(projectAdapater.GetVariableGroups());
                }
                if (intervalId != null)
                {
                    // With an encounterId, the adapter is built from the existing encounter, and
                    // project and subject are not passed. Otherwise a new-encounter adapter is
                    // built for the subject and interval.
                    var adapter = encounterId != null
                        ? variableValues.GetForExistingEncounter(null, customerId, encounterId.Value)
                        : variableValues.GetForNewEncounter(customerId, projectId, subjectId.Value,
                            intervalId.Value);
                    // Only the interval's subject-entered variable groups count as displayed when
                    // the interval's expressions are selected.
                    var displayVariableGroupIds = ServiceLocator<IIntervalServices>.Instance.GetSubjectEnteredVariableGroupIds(intervalId.Value);
                    generator.AddExpressions(GetExpressions(adapter, displayVariableGroupIds));
                    generator.AddVariableValues(adapter.GetVariableValues());
                    generator.AddVariableGroupIdentities(adapter.GetVariableGroups());
                }
                // System variables are added after all adapter values and identities, just before
                // generation.
                AddSystemVariables(generator, subject);
            }
            // Generate runs on both paths, including the subject-less one, where nothing was added
            // to the generator.
            generator.Generate();
            return generator;
        }

        private static ApiVariablePanelScriptModel GetModel(int customerId, int projectId, int? subjectId,
                                                            int? intervalId, int? encounterId, bool includeProjectVariableGroups)
        {
            var generator = GetGenerator(customerId, projectId, intervalId, encounterId, subjectId, includeProjectVariableGroups);

            var consolidator = new ScriptConsolidator();
            // The project script is the cached project DataEntryScript followed directly by the
            // consolidated project expression script. The interval script is an empty string when
            // no interval is given.
            var projectScript = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).DataEntryScript + consolidator.GetProjectExpressionScript(customerId, projectId, true);
            var intervalScript = intervalId == null ? "" : consolidator.GetIntervalExpressionScript(customerId, intervalId.Value, true);
            // The group ids come from the identities held by the generator after Generate, so they
            // reflect the adapters added in GetGenerator.
            var variableGroupIds = generator.VariableGroupIdentities.Select(identity => identity.Value).ToList();
            // ExternalVariableGroupIds is read from the generator together with the identity ids
            // to build the variable-group expression script.
            var expressionScript = consolidator.GetVariableGroupScript(variableGroupIds, generator.ExternalVariableGroupIds, true);
            return new ApiVariablePanelScriptModel(generator, projectScript, intervalScript,  expressionScript);
        }
    }
}
