/*
 * HTTP handler that serves generated JavaScript for one of three cache types named in the encoded
 * "p" request value: project subject evaluation functions, variable-group metadata, or interval
 * functions. ProcessRequest first asks GetLastChangeDate for the latest change time of the data
 * behind the script. It uses that time to build an ETag and set caching headers. Only when
 * ResponseUtils.SetCacheParameters returns true does it build the script with GetJavaScript and
 * write it. Both methods switch on the same enum and throw for unknown values, so a new cache type
 * must be added to both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.SessionState;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.ChangeTrackers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using System.Web.Management;
using CymeVik.Web.UI.Messaging;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Web.UI.HttpModules
{
    public class ScriptConsolidationHandler : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler Members

        /// <summary>
        /// ASP.NET may reuse one instance for many requests; the handler has no instance fields.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = HttpContext.Current.Response;
            HttpRequest request = HttpContext.Current.Request;
            // All inputs arrive packed in the single "p" request value and are read by name
            // through ParameterCollection.
            ParameterCollection parameters = new ParameterCollection(request["p"]);

            ScriptConsolidationCacheType consolidationCacheType = parameters.Get<ScriptConsolidationCacheType>("ScriptConsolidationCacheType");
            // Computed before any output, so the ETag reflects the data the script would be built
            // from.
            DateTime lastChangeDate = GetLastChangeDate(consolidationCacheType, parameters);

            response.Clear();
            response.ContentType = "text/javascript";

            // Set cache parameters, and exit if content changed based on this.
            if (ResponseUtils.SetCacheParameters(ResponseUtils.GetETag("SCH", lastChangeDate), lastChangeDate))
            {
                // When SetCacheParameters returns false, building the script is skipped and the
                // body stays empty.
                string js = GetJavaScript(consolidationCacheType, parameters);
                // The appended code runs only where the ASP.NET Ajax Sys object exists. It marks
                // WebKit browsers as their own agent, parsing the version from the user agent
                // (WebKit/525.13 gives 525.13), then signals that the script has loaded.
                js += "\r\n// This is a hack to fix some bugs associated with Safari 3 and newer because \r\n" +
                    "// the newer version use WebKit that does not have the same bugs that Safari 2 \r\n" +
                    "// had.\r\n" +
                    "// http://forums.asp.net/p/1252014/2392110.aspx\r\n" +
                    "if (typeof(Sys) != 'undefined') {\r\n" +
                    "\tSys.Browser.WebKit = {}; //Safari 3 is considered WebKit\r\n" +
                    "\tif( navigator.userAgent.indexOf( 'WebKit/' ) > -1 )\r\n" +
                    "\t{\r\n" +
                    "\t  Sys.Browser.agent = Sys.Browser.WebKit;\r\n" +
                    "\t  Sys.Browser.version = parseFloat( navigator.userAgent.match(/WebKit\\/(\\d+(\\.\\d+)?)/)[1]);\r\n" +
                    "\t  Sys.Browser.name = 'WebKit';\r\n" +
                    "\t}\r\n" +
                    "}\r\n" +
                    "if(typeof(Sys)!=='undefined')Sys.Application.notifyScriptLoaded();";
                response.Write(js);
            }

            // Response.End stops further processing of the request once the output is written.
            response.End();
        }

        private static List<NameValue> GetIntervalExpressions(int customerId, int intervalId)
        {
            return IntervalManager.GetIntervalUserDefinedFunctions(customerId, intervalId);
        }

        private static string GetJavaScript(ScriptConsolidationCacheType cacheType, ParameterCollection pageParameters)
        {
            string script;
            // Nullable here; the project and interval cases call .Value, which throws
            // InvalidOperationException when CustomerId is absent.
            int? customerId = pageParameters.Get<int?>("CustomerId");
            switch (cacheType)
            {
                case ScriptConsolidationCacheType.ProjectSubjectEvaluationExpression:
                {
                    int projectId = pageParameters.Get<int>("ProjectId");

                    string projectExpression = GetProjectExpression(
                        customerId.Value,
                        projectId);
                    script = ScriptConsolidationBuilder.BuildScript(projectExpression);
                    break;
                }
                case ScriptConsolidationCacheType.VariableGroup:
                {
                    string variableGroupIdentityList = pageParameters.Get<string>("VariableGroupIdentityList");
                    string externalVariableGroupIds = pageParameters.Get<string>("ExternalVariableGroupIds");
                    List<IVariableGroupExt> variableGroups = GetVariableGroups(
                        variableGroupIdentityList,
                        externalVariableGroupIds);
                    // The system, subject and subject-status groups are always appended after the
                    // requested groups.
                    variableGroups.Add((IVariableGroupExt)SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.System));
                    variableGroups.Add((IVariableGroupExt)SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Subject));
                    variableGroups.Add((IVariableGroupExt)SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.SubjectStatus));
                    VariableMetaDataJavaScriptBuilder builder = new VariableMetaDataJavaScriptBuilder();
                    script = builder.GetJavaScript(variableGroups);
                    break;
                }
                case ScriptConsolidationCacheType.IntervalExpression:
                {
                    int intervalId = pageParameters.Get<int>("IntervalId");

                    List<NameValue> functions = GetIntervalExpressions(
                        customerId.Value,
                        intervalId);
                    script = ScriptConsolidationBuilder.BuildScript(functions);
                    break;
                }
                default:
                {
                    throw new InvalidEnumValueException(cacheType);
                }
            }

            // A header naming the cache type is prepended to every script.
            string comment = String.Format("////////////////////////////////////////////////////////////////////\r\n" +
                "// CacheType: {0}\r\n" +
                "////////////////////////////////////////////////////////////////////\r\n",
                cacheType);
            return comment + script;
        }

        private static DateTime GetLastChangeDate(ScriptConsolidationCacheType cacheType, ParameterCollection pageParameters)
        {
            switch (cacheType)
            {
                case ScriptConsolidationCacheType.ProjectSubjectEvaluationExpression:
                {
                    int projectId = pageParameters.Get<int>("ProjectId");
                    return ProjectSubjectExpressionChangeTracker.Instance.GetValue(projectId);
                }
                case ScriptConsolidationCacheType.VariableGroup:
                {
                    // This case needs both CustomerId and ProjectId, although GetJavaScript for
                    // the same type reads only the group lists.
                    int customerId = pageParameters.Get<int>("CustomerId");
                    int projectId = pageParameters.Get<int>("ProjectId");
                    DateTime lastVariableChange = SubjectVariableChangeTracker.Instance.GetValue(customerId);
                    DateTime lastExpressionChange = ProjectSubjectAndEncounterVariableChangeTracker.Instance.GetValue(projectId);
                    // The later of the two dates wins. Example: variables changed at 10:00 and
                    // expressions at 10:05 gives 10:05, so a change in either source yields a new
                    // ETag.
                    DateTime date = lastVariableChange > lastExpressionChange ? lastVariableChange : lastExpressionChange;
                    return date;
                }
                case ScriptConsolidationCacheType.IntervalExpression:
                {
                    int intervalId = pageParameters.Get<int>("IntervalId");
                    return IntervalExpressionChangeTracker.Instance.GetValue(intervalId);
                }
                default:
                {
                    // Unknown types throw here before the response is cleared or written.
                    throw new InvalidEnumValueException(cacheType);
                }
            }
        }

        private static string GetProjectExpression(int customerId, int projectId)
        {
            return ProjectManager.GetProjectSubjectUserDefinedFunctions(customerId, projectId);
        }

        private static List<IVariableGroupExt> GetVariableGroups(string variableGroupIdentities, string externalVariableGroupIds)
        {
            return VariableGroupManager.GetVariableGroups(variableGroupIdentities, externalVariableGroupIds);
        }

        private void Compress(HttpResponse response)
        {
            response.Filter = new System.IO.Compression.DeflateStream(
              response.Filter, System.IO.Compression.CompressionMode.Compress);
            response.AppendHeader("Content-Encoding", "deflate");
        }

        #endregion
    }
}
