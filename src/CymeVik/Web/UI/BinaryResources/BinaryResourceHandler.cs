/*
 * Serves file downloads over HTTP. It sets culture and date format from the request, makes sure a
 * principal exists, and picks a resource by the BinaryResourceType parameter. It then writes that
 * resource's stream to the response. GetResource logs the request as user activity and maps each
 * type to an IBinaryResource. Reports are rendered into a GenericResource through
 * GetReportRenderer. On any failure the client gets a fixed text file in place of the resource,
 * and the resource is closed on every path once it exists.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Reports;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Workspaces;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Reports.Renderers;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.UI.BinaryResources
{
    public class BinaryResourceHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// The class has no fields, so one instance can serve many requests.
        /// </summary>
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {

            var response = context.Response;

            var pageParameters = ContextManager.Current.RequestParameters;

            //Note: this is not always set in the request, in which case this is a no-op
            var currentLanguage = pageParameters.Get("Language");

            // Culture is set before any resource is built, so formatting done while building the
            // resource uses the requested language.
            if (!string.IsNullOrEmpty(currentLanguage)) { SystemUtils.SetCulture(currentLanguage); }

            // A request that arrives without a principal gets one chance to authenticate from the
            // request itself; if that still leaves none, the request fails before any resource is
            // built.
            if(CymeVikPrincipal.Current == null) WebApiUtils.Authenticate(context.Request);

            if(CymeVikPrincipal.Current == null) throw new Exception("Could not create Cymevik principal");

            //Note: this is not always set in the request, in which case this is a no-op
            var dateFormat = pageParameters.Get("DateFormat");
            
            // Applying the date format needs the customer's settings: whether date format
            // preferences are allowed, and the user's own format for that customer.
            if (!string.IsNullOrEmpty(dateFormat))
            {
                var cymeVikPrincipal = CymeVikPrincipal.Current;
                var customerValue = CustomerCache.GetValue(cymeVikPrincipal.Session.CustomerId);

                SystemUtils.SetDateFormat(dateFormat, customerValue.AllowDateFormatPreference, cymeVikPrincipal.SecurityContext.LoginResult.GetUsersDateFormat(customerValue.CustomerId));
            }

            // The integer parameter is cast straight to the enum; a value with no matching case
            // reaches the default branch in GetResource and throws.
            var resourceType = (BinaryResourceType)pageParameters.Get<int>("BinaryResourceType");
            
            IBinaryResource resource = null;

            try
            {
                resource = GetResource(pageParameters, resourceType);
                // Spaces become underscores in the download name, so "Visit Report.pdf" is sent as
                // "Visit_Report.pdf".
                var fileName = resource.FileName.Replace(" ", "_");
                ResponseUtils.WriteStreamToResponse(response, fileName, resource.Stream, resource.ForceAttachment);
            }
            catch (Exception ex)
            {
                // The full exception is written only to the trace log; the client sees just the
                // generic message.
                System.Diagnostics.Trace.TraceError(ExceptionUtils.FormatStackTraceForDisplay(ex));
                var message = "An error occurred while generating the requested resource.";
                var memoryStream = new MemoryStream(Encoding.ASCII.GetBytes(message.ToCharArray()));

                // The error text is sent as an attachment named Error.txt, whatever the requested
                // resource was.
                ResponseUtils.WriteStreamToResponse(response, "Error.txt", memoryStream, true);
            }
            finally
            {
                // resource is still null when GetResource itself throws, so the null-conditional
                // call skips Close in that case.
                resource?.Close();
            }

        }

        #region Private Methods
        /// <summary>
        /// Records the request as user activity and then builds the resource for the requested
        /// type. Most types hand the page parameters to a resource class that does its work in its
        /// constructor. Report output is rendered here and wrapped in a GenericResource.
        /// </summary>
        private static IBinaryResource GetResource(ParameterCollection pageParameters, BinaryResourceType resourceType)
        {
            var userId = pageParameters.Get<int?>("ST_UserId");
            var customerId = pageParameters.Get<int?>("CustomerId");
            var projectId = pageParameters.Get<int?>("ProjectId");
            // Missing user, customer or project ids are logged as 0. The user id comes from the
            // ST_UserId parameter, not from the principal.
            ServiceLocator<ISystemServices>.Instance.RecordUserActivity(userId.GetValueOrDefault(),customerId.GetValueOrDefault(),projectId.GetValueOrDefault(),$"Application Export Resource ({resourceType})", null, null, null, null);

            IBinaryResource resource;
            switch (resourceType)
            {
                case BinaryResourceType.DataSetExport:
                    resource = new DataSetExportResource(pageParameters);
                    break;

                case BinaryResourceType.Document:
                    resource = new BinaryDocumentResource(pageParameters);
                    break;

                case BinaryResourceType.LogFile:
                    resource = new LogFileResource(pageParameters);
                    break;

                case BinaryResourceType.VariableGroupDefinitionExport:
                    resource = new VariableGroupDefinitionExportResource(pageParameters);
                    break;

                case BinaryResourceType.ProjectExport:
                    resource = new ProjectExportResource(pageParameters);
                    break;

                case BinaryResourceType.ProjectRawExport:
                    resource = new ProjectRawExportResource(pageParameters);
                    break;

                case BinaryResourceType.Report:

                    // The output type picks which renderer interface the renderer is cast to; a
                    // renderer that lacks that interface fails the cast, and the client gets the
                    // error file.
                    var reportOutputType = (ReportOutputType)pageParameters.Get<int>("ReportOutputType");
                    var forceDownload = pageParameters.Get<bool>("ForceDownload");

                    Stream stream = null;

                    var renderer = GetReportRenderer(pageParameters);

                    var fileName = "";
                    var name = pageParameters.Get("Name");
                    // An output type with no case here leaves stream null and fileName empty.
                    switch (reportOutputType)
                    {
                        case ReportOutputType.Html:
                            // HTML output falls back to PDF when the renderer cannot produce HTML,
                            // so a report named "Q1" comes out as "Q1.pdf" and not "Q1.html".
                            if (!renderer.SupportsHtml)
                            {
                                stream = ((IReportPdfRenderer)renderer).Render();
                                fileName = name + ".pdf";
                            }
                            else
                            {
                                stream = ((IReportHtmlRenderer)renderer).CreateMemoryStream();
                                fileName = name + ".html";
                            }
                            
                            // HTML requests are always shown inline, whatever ForceDownload said,
                            // even when the PDF fallback was taken.
                            forceDownload = false;
                            break;

                        case ReportOutputType.PDF:
                            stream = ((IReportPdfRenderer)renderer).Render();
                            fileName = name + ".pdf";
                            break;

                        case ReportOutputType.Excel:
                            stream = ((IReportExcelRenderer)renderer).Render();
                            fileName = name + ".xls";
                            break;

                        case ReportOutputType.Word:
                            stream = ((IReportWordRenderer)renderer).Render();
                            fileName = name + ".doc";
                            break;
                    }

                    // GenericResource has an empty Close, so the handler's finally block does not
                    // close report streams.
                    resource = new GenericResource(stream, fileName, forceDownload);
                    break;

                case BinaryResourceType.RewardTransactionsExport:
                    resource = new RewardTransactionsExportResource(pageParameters);
                    break;

                case BinaryResourceType.SubjectDataExport:
                    resource = new SubjectDataExportResource(pageParameters);
                    break;

                case BinaryResourceType.SubjectMedicationExport:
                    resource = new SubjectMedicationExportResource(pageParameters);
                    break;

                case BinaryResourceType.WorkspaceItem:
                    resource = new WorkspaceResource(pageParameters);
                    break;
            

                default:
                    throw new Exception("Unknown Resource Type: " + resourceType);
            }

            return resource;
        }

        /// <summary>
        /// Chooses a renderer by the ReportType parameter, with EntityId naming the report or item
        /// to render. Standard reports copy every page parameter into the report parameters.
        /// Subject reports are assembled by the report template services. Workspace reports are
        /// generated through a WorkspaceReportProcessor built for the current user and the given
        /// role.
        /// </summary>
        private static IReportRenderer GetReportRenderer(ParameterCollection pageParameters)
        {
            var userId = CymeVikPrincipal.Current.UserId;
            var entityId = pageParameters.Get<int>("EntityId");

            var reportType = pageParameters.Get<ReportType>("ReportType");
            switch (reportType)
            {
                case ReportType.Standard:
                    var standardParameters = new StandardReportParameters();

                    // Every request parameter is passed on under its own key, including the
                    // routing ones such as BinaryResourceType.
                    foreach (string key in pageParameters.Parameters.Keys)
                    {
                        standardParameters.Parameters.Add(key, pageParameters.Get<object>(key));
                    }

                    var reportManager = new ReportManager();
                    var report = reportManager.GetReport(entityId);

                    // A non-template report with Id -4 goes through
                    // DoubleDataEntryDeltaReportProcessor; every other standard report uses
                    // StandardReportRenderer directly.
                    if (!report.IsReportTemplate && report.Id == -4)
                    {
                        var reportProcessor = new DoubleDataEntryDeltaReportProcessor(standardParameters);

                        return reportProcessor.GetCymeVikReportRenderer(report);
                    }

                    return new StandardReportRenderer(report, standardParameters);

                case ReportType.SubjectReport:
                    var subjectId = pageParameters.Get<int>("SubjectId");
                    var projectId = pageParameters.Get<int>("ProjectId");
                    // EncounterId falls back to -1 when the request does not carry it.
                    var encounterId = pageParameters.Get<int>("EncounterId", -1);

                    var assembledReport = ServiceLocator<IReportTemplateServices>.Instance.Execute(projectId, subjectId, encounterId, entityId);

                    return new CymeVikReportRenderer(assembledReport, ReportUtils.SubjectReportScripts, ReportUtils.SubjectReportStyleSheets);

                case ReportType.Workspace:
                    var workspaceId = pageParameters.Get<int>("WorkspaceId");
                    var roleId = pageParameters.Get<int>("RoleId");
                    // The role comes from the system role list by RoleId, not from the user's own
                    // role assignments.
                    var role = UserRole.GetSystemRole(roleId);

                    var workspaceReportProcessor = new WorkspaceReportProcessor(userId, workspaceId, role);

                    var item = ServiceLocator<IWorkspaceServices>.Instance.GenerateReport(entityId, workspaceReportProcessor);

                    return new CymeVikReportRenderer(item, ReportDefinition.Scripts, ReportDefinition.StyleSheets);

                default:
                    throw new Exception("Unhandled ReportType: " + reportType);
            }
        }
        #endregion Private Methods
    }
}
