/*
 * Serves consolidated JavaScript for project expressions, variable groups or interval expressions,
 * chosen by a cache type in the p parameter. Before building any script it looks up when the
 * source last changed through the matching change tracker and derives an ETag from that date; the
 * script is generated and written only when the cache check allows it. GetJavaScript is public and
 * static, so it can also be called without the HTTP wrapper.
 */
#region

using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Business.Config;
using CymeVik.Core.ChangeTrackers;
using CymeVik.Web.UI.Utils;

#endregion

namespace CymeVik.Web.UI.HttpModules
{
    public class ScriptConsolidationHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse outputResponse = HttpContext.Current.Response;
            // The p value is decoded, encrypted or not as the EncryptParameters setting says,
            // before any named parameter is read.
            var pageParameters = new ParameterCollection(HttpContext.Current.Request["p"],
                ApplicationContext.CymeVikSettings.EncryptParameters);

            ScriptConsolidationCacheType cacheType =
                pageParameters.Get<ScriptConsolidationCacheType>("ScriptConsolidationCacheType");

            // The change date is computed before the body so the ETag can be checked without
            // generating the script.
            DateTime lastChangedDate = GetLastChangeDate(cacheType, pageParameters);

            outputResponse.Clear();
            outputResponse.ContentType = "text/javascript";
            // The ETag combines the SCH prefix with the change date; GetJavaScript runs only when
            // SetCacheParameters returns true, otherwise the response ends with no body.
            if (ResponseUtils.SetCacheParameters(ResponseUtils.GetETag("SCH", lastChangedDate), lastChangedDate))
                outputResponse.Write(GetJavaScript(cacheType, pageParameters));
            outputResponse.End();
        }


        public static string GetJavaScript(ScriptConsolidationCacheType cacheType, ParameterCollection pageParameters)
        {
            // CustomerId is optional here, but the project and interval cases call Value on it,
            // which throws InvalidOperationException when it is absent; only the variable group
            // case does without it.
            int? customerId = pageParameters.Get<int?>("CustomerId");

            var scriptConsolidator = new ScriptConsolidator();
            switch (cacheType)
            {
                case ScriptConsolidationCacheType.ProjectSubjecExpression:
                    int projectId = pageParameters.Get<int>("ProjectId");
                    return scriptConsolidator.GetProjectExpressionScript(customerId.Value, projectId, false);

                case ScriptConsolidationCacheType.VariableGroups:
                    string variableGroupIdentityListSource = pageParameters.Get<string>("VariableGroupIdentityList");
                    string externalVariableGroupIdsSource = pageParameters.Get<string>("ExternalVariableGroupIds");

                    // Comma lists are parsed to ints, for example 3,7 becomes [3, 7]; a blank
                    // value becomes null, and a non-numeric item makes int.Parse throw
                    // FormatException.
                    var variableGroupIds = string.IsNullOrWhiteSpace(variableGroupIdentityListSource) ? null : variableGroupIdentityListSource.Split(',').Select(int.Parse).ToList();
                    var externalVariableGroupIds = string.IsNullOrWhiteSpace(externalVariableGroupIdsSource) ? null : externalVariableGroupIdsSource.Split(',').Select(int.Parse).ToList();

                    return scriptConsolidator.GetVariableGroupScript(variableGroupIds, externalVariableGroupIds, false);

                case ScriptConsolidationCacheType.IntervalExpression:
                    int intervalId = pageParameters.Get<int>("IntervalId");
                    return scriptConsolidator.GetIntervalExpressionScript(customerId.Value, intervalId, false);

                default:
                    throw new InvalidEnumValueException(cacheType);
            }
        }

        /// <summary>
        /// Each cache type reads its date from a different change tracker, and the parameters read
        /// here must match what GetJavaScript reads or the ETag will not follow the script.
        /// </summary>
        private static DateTime GetLastChangeDate(ScriptConsolidationCacheType cacheType,
            ParameterCollection pageParameters)
        {
            switch (cacheType)
            {
                case ScriptConsolidationCacheType.ProjectSubjecExpression:
                    int projectId = pageParameters.Get<int>("ProjectId");
                    return ProjectSubjectExpressionChangeTracker.Instance.GetValue(projectId);
                case ScriptConsolidationCacheType.VariableGroups:
                    // The variable group case reads CustomerId and ProjectId as non-nullable ints
                    // here even though its script does not use them.
                    int customerId = pageParameters.Get<int>("CustomerId");
                    int projectId2 = pageParameters.Get<int>("ProjectId");
                    
                    var customerDate = SubjectAndProjectVariableChangeTracker.Instance.GetValue(customerId);
                    var projectDate = ProjectSubjectAndEncounterVariableChangeTracker.Instance.GetValue(projectId2);

                    // The later of the two dates wins, so a change on either side moves the ETag;
                    // customer 10:00 and project 11:00 gives 11:00.
                    return customerDate > projectDate ? customerDate : projectDate;
                    
                case ScriptConsolidationCacheType.IntervalExpression:
                    int intervalId = pageParameters.Get<int>("IntervalId");
                    return IntervalExpressionChangeTracker.Instance.GetValue(intervalId);
                default:
                    throw new InvalidEnumValueException(cacheType);
            }
        }
    }
}
