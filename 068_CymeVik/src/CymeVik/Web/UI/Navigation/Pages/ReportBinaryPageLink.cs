/*
 * Builds links to the binary resource handler that serves report output. The entity id, output
 * type, download flag and current UI culture's name and short date pattern are packed into one
 * parameter set, followed by the caller's report parameters.
 */
using System.Collections.Generic;
using System.Threading;
using CymeVik.Business.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Reports;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ReportBinaryPageLink : EntityIdPageLink
    {
        public ReportBinaryPageLink() : base("BinaryResource.axd", "~")
        {
        }

        public UrlCreator UrlCreator(int reportId, ReportOutputType outputType, bool forceDownload,
                                     IDictionary<string, object> reportParameters)
        {
            var parameters = new ParameterCollection();
            parameters.Add("EntityId", reportId);
            parameters.Add("BinaryResourceType", BinaryResourceType.ReportOutput);
            // The output type travels as its integer value.
            parameters.Add("ReportOutputType", (int) outputType);
            parameters.Add("ForceDownload", forceDownload);
            parameters.Add("Language", Thread.CurrentThread.CurrentUICulture.Name);
            // Culture values are read from the thread at the time the link is built, so the output
            // follows the culture of the request that made the link.
            parameters.Add("DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);

            // reportParameters must not be null, since it is enumerated directly; an empty
            // dictionary adds nothing.
            foreach (string key in reportParameters.Keys)
            {
                parameters.Add(key, reportParameters[key]);
            }

            return new UrlCreator(PageId, Url, parameters);
        }
    }
}
