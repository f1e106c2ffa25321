/*
 * Serves a downloadable or inline file chosen by the request's BinaryResourceType parameter.
 * ProcessRequest first applies the request's language and date format to the current thread, then
 * asks GetResource for an IBinaryResource and writes its stream to the response. For reports,
 * GetResource calls GetReportRenderer to build a renderer from the report type and then picks the
 * output format. Any exception along this path is logged and replaced with a generic Error.txt
 * response, and the resource is closed afterwards either way.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Presenter;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Reports.Renderers;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.BinaryResources
{
    public class BinaryResourceHandler : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler Members
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;

            // This new SessionManager is used only for the date-format permission;
            // GetReportRenderer reads ContextManager.Current.SessionManager instead.
            SessionManager sessionManager = new SessionManager();

            //Set the users culture, we have to do this because Emailed Reports can be rendered by a background process.
            ParameterCollection p = ContextManager.Current.RequestParameters;
            
            string language = p.Get<string>("Language");

            if (!String.IsNullOrEmpty(language))
            {
                SystemUtils.SetCulture(language);
            }
            
            string dateFormat = p.Get<string>("DateFormat");

            if (!String.IsNullOrEmpty(dateFormat))
            {
                // The login's AllowDateFormatPreference flag goes along with the requested format,
                // so the requested format is not applied unconditionally.
                SystemUtils.SetDateFormat(dateFormat, sessionManager.AuthorizationContext.LoginResult.AllowDateFormatPreference);
            }

            //Get the BinaryResourceType
            BinaryResourceType resourceType = (BinaryResourceType)p.Get<int>("BinaryResourceType");
            // Starts as null so the finally block can tell whether GetResource returned anything
            // to close.
            IBinaryResource resource = null;

            try
            {
                //Generate the Export type IBinaryResource
                resource = GetResource(p, resourceType, sessionManager);

                // Spaces become underscores in the download name, e.g. "Monthly Sales.pdf" is sent
                // as "Monthly_Sales.pdf".
                string fileName = resource.FileName.Replace(" ", "_");

                ResponseUtils.WriteStreamToResponse(response, fileName, resource.Stream, resource.ForceAttachment);
            }
            catch (Exception ex)
            {
                //If there's a problem we just return a generic error message in a Txt file.
                FileStream stream = FileUtils.GetTemporaryFileStream();
                // The full stack trace goes only to the trace log; the client receives just the
                // fixed sentence below.
                System.Diagnostics.Trace.TraceError(ExceptionUtils.FormatStackTraceForDisplay(ex));
                string stackTrace = "An error occurred while generating the requested resource.";
                var stackTraceBytes = Encoding.ASCII.GetBytes(stackTrace.ToCharArray());
                stream.Write(stackTraceBytes, 0, stackTraceBytes.Length);

                // Passing false for the attachment flag is the same choice the HTML report case
                // makes for its output.
                ResponseUtils.WriteStreamToResponse(response, "Error.txt", stream, false);
            }
            finally
            {
                // Runs after both the success and error paths, so the resource's stream is closed
                // even when writing it to the response throws.
                if (resource != null)
                {
                    resource.Close();
                }
            }
        }

        /// <summary>
        /// Maps each resource type to its IBinaryResource implementation, most of which read their
        /// own settings from the page parameters. An unknown type throws, and ProcessRequest's
        /// catch turns that into the Error.txt response.
        /// </summary>
        private static IBinaryResource GetResource(ParameterCollection pageParameters, BinaryResourceType resourceType, SessionManager sessionManager)
        {
            IBinaryResource resource;

            switch (resourceType)
            {
                case BinaryResourceType.DataSetExport:
                    {
                        resource = new DataSetExportResource(pageParameters);
                        break;
                    }
                case BinaryResourceType.DocumentPreview:
                    {
                        resource = new BinaryDocumentResource(pageParameters);
                        break;
                    }
                case BinaryResourceType.VariableGroupDefinitionExport:
                    {
                        resource = new VariableGroupDefinitionExportResource(pageParameters);
                        break;
                    }
                case BinaryResourceType.ProjectExport:
                    {
                        resource = new ProjectExportResource(pageParameters);
                        break;
                    }
                case BinaryResourceType.Report:
                    {
                        #region ReportRendering
                        ReportOutputType reportOutputType = (ReportOutputType) pageParameters.Get<int>("ReportOutputType");
                        bool forceDownload = pageParameters.Get<bool>("ForceDownload");

                        Stream reportStream = null;

                        // The renderer is built before the output type is checked; each case below
                        // casts it to the interface for that format, so a renderer lacking that
                        // interface throws InvalidCastException, which ends in the Error.txt
                        // response.
                        IReportRenderer renderer = GetReportRenderer(pageParameters);

                        string fileName = "";

                        string reportName = pageParameters.Get<string>("Name");

                        switch (reportOutputType)
                        {
                            case ReportOutputType.Html:
                                // A renderer without HTML support falls back to PDF, so an Html
                                // request can return "Name.pdf" instead of "Name.html".
                                if (!renderer.SupportsHtml)
                                {
                                    reportStream = ((IReportPdfRenderer) renderer).Render();
                                    fileName = reportName + ".pdf";
                                }
                                else
                                {
                                    reportStream = ((IReportHtmlRenderer) renderer).CreateMemoryStream();
                                    fileName = reportName + ".html";
                                }
                                // HTML requests are always shown inline, whatever ForceDownload
                                // held, including when the PDF fallback was used.
                                forceDownload = false;
                                break;

                            case ReportOutputType.PDF:
                                reportStream = ((IReportPdfRenderer) renderer).Render();
                                fileName = reportName + ".pdf";
                                break;

                            case ReportOutputType.Excel:
                                reportStream = ((IReportExcelRenderer) renderer).Render();
                                fileName = reportName + ".xls";
                                break;

                            case ReportOutputType.Word:
                                reportStream = ((IReportWordRenderer) renderer).Render();
                                fileName = reportName + ".doc";
                                break;
                        }

                        resource = new GenericResource(reportStream, fileName, forceDownload);

                        #endregion
                        break;
                    }
                case BinaryResourceType.WorkspaceView:
                    {
                        resource = new WorkspaceResource(pageParameters);
                        break;
                    }
                default:
                    {
                        throw new Exception("Unknown Resource Type: " + resourceType);
                    }
            }

            return resource;
        }

        /// <summary>
        /// Reads the report type from the page parameters and returns the matching renderer, using
        /// the customer and user ids from the current session.
        /// </summary>
        private static IReportRenderer GetReportRenderer(ParameterCollection pageParameters)
        {
            SessionManager sm = ContextManager.Current.SessionManager;
            int customerId = sm.AuthorizationContext.CustomerId;
            int loginId = sm.AuthorizationContext.UserId;

            int entityId = pageParameters.Get<int>("EntityId");
            Business.Reports.ReportType reportType = pageParameters.Get<Business.Reports.ReportType>("ReportType");

            switch (reportType)
            {
                case Business.Reports.ReportType.Standard:
                    StandardReportParameters parameters = new StandardReportParameters();
                    foreach (string key in pageParameters.Parameters.Keys)
                    {
                        // Every request parameter is copied into the report parameters, including
                        // handler-level ones such as BinaryResourceType and ReportOutputType.
                        parameters.Parameters.Add(key, pageParameters.Get<Object>(key));
                    }

                    ReportManager rm = new ReportManager();

                    return new StandardReportRenderer(rm.GetReport(entityId), parameters);
                case Business.Reports.ReportType.Subject:

                    int subjectId = pageParameters.Get<int>("SubjectId");
                    int projectId = pageParameters.Get<int>("ProjectId");
                    // When the request has no EncounterId, -1 is passed to the subject data query.
                    int encounterId = pageParameters.Get<int>("EncounterId", -1);

                    var subjectReport = Business.ProjectsNS.ReportTemplates.SubjectReportTemplateManager.SelectSubjectData(loginId, customerId, encounterId, projectId, subjectId, entityId);

                    return new SubjectReportProcessor(subjectReport);

                case Business.Reports.ReportType.Workspace:
                    int workspaceId = pageParameters.Get<int>("WorkspaceId");
                    // RoleId is turned into a role value through UserRoleEnum.GetRoleFromId before
                    // the workspace renderer is built.
                    CymeVik.Common.Core.Enums.UserRoleEnum role = CymeVik.Common.Core.Enums.UserRoleEnum.GetRoleFromId(pageParameters.Get<int>("RoleId"));

                    return new WorkspaceReportRenderer(loginId, workspaceId, entityId, role);

                default:
                    throw new Exception("Unhandled ReportType: " + reportType);
            }
        }
        #endregion
    }
}
