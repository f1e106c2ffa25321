/*
 * Exports a workbench data set. Its metadata is loaded first because the route carries no project
 * id, and the data set's project is then used for a project-level permission check and for
 * activity logging. A format of "json" in any letter case goes to the JSON exporter with the
 * request. Any other format string goes to the standard exporter along with the optional password.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Common;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api/v1")]
    public class WorkbenchDataSetExportsV1Controller : ApiController
    {
        [ExpensiveResourceThrottleFilter(1)]
        [CymeVikAuthorize(UserPermission.ExecuteProjectReport, RequireProject = false)]
        [Route("customers/{customerId:int}/workspaces/{workspaceId:int}/dataSets/{dataSetId:int}/export")]
        public HttpResponseMessage Get(int customerId, int dataSetId, string format = "json", string password = null)
        {
            // The default "json" and also "JSON" or "Json" all select JSON export.
            bool isExportAsJson = string.Equals("json", format, StringComparison.OrdinalIgnoreCase);

            int currentUserId = CymeVikPrincipal.Current.UserId;

            // The metadata is disposed when the method returns.
            using (var metaData = DataSetExport.GetMetaData(currentUserId, dataSetId, isExportAsJson))
            {
                ValidatePermission(customerId, metaData.DataSet.ProjectId);

                ServiceLocator<ISystemServices>.Instance.RecordUserActivity(currentUserId, customerId, metaData.DataSet.ProjectId, $"API Workspace Data Set Export", dataSetId: dataSetId);

                if (isExportAsJson)
                {
                    return DataSetExport.ExportAsJson(currentUserId, metaData, Request);
                }

                return DataSetExport.ExportStandardFormat(currentUserId, metaData, format, password);
            }
        }

        /// <summary>
        /// The attribute sets RequireProject = false, so this check adds the project-level role
        /// requirement using the data set's project.
        /// </summary>
        private void ValidatePermission(int customerId, int projectId)
        {
            if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(true, true, false, customerId: customerId, projectId: projectId, roles: UserPermission.ExecuteProjectReport))
            {
                throw new NotAuthorizedException(WebApiExtensions.GetFullName(this), WebApiExtensions.GetActionName(this), "role in customer, but not in correct project", UserPermission.ExecuteProjectReport);
            }
        }
    }
}
