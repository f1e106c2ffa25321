/*
 * Serves a data set export over the v1 API by recording the caller's activity, loading export
 * metadata for the data set, and passing it to either the JSON exporter or the standard-format
 * exporter, chosen by the format query value.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Common;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Net.Http;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api/v1")]
    public class DataSetExportsV1Controller : ApiController
    {
        [ExpensiveResourceThrottleFilter(1)]
        [CymeVikAuthorize(UserPermission.Export)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/dataSets/{dataSetId:int}/export")]
        public HttpResponseMessage Get(int customerId, int projectId, int dataSetId, string format = "json", string password = null)
        {
            // Any casing of "json" selects JSON; every other value, including an unknown one, goes
            // to ExportStandardFormat along with the optional password.
            bool isJson = String.Equals("json", format, StringComparison.OrdinalIgnoreCase);

            int cymeVikUserId = CymeVikPrincipal.Current.UserId;

            ServiceLocator<ISystemServices>.Instance.RecordUserActivity(cymeVikUserId, customerId, projectId, "API Data Set Export", dataSetId);

            // The metadata object is disposed as soon as either export call returns.
            using (var metaData = DataSetExport.GetMetaData(cymeVikUserId, dataSetId, isJson))
            {
                if (isJson)
                    return DataSetExport.ExportAsJson(cymeVikUserId, metaData, Request);

                return DataSetExport.ExportStandardFormat(cymeVikUserId, metaData, format, password);
            }
        }
    }
}
