/*
 * Builds links to the binary resource handler that streams a report. Besides the report id and
 * output options, it adds the calling thread's UI language and short date pattern, then every
 * caller-supplied report parameter.
 */
using System.Collections.Generic;
using System.Threading;
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Reports;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ReportBinaryPageLink : EntityIdPageLink {
		public ReportBinaryPageLink(string rootUrl) : base( "BinaryResource.axd", rootUrl) {
		}

		public UrlCreator UrlCreator(int reportId, ReportOutputType outputType, bool forceDownload, IDictionary<string, object> reportParameters) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityId", reportId);
			parameters.Add("BinaryResourceType", BinaryResourceType.Report);
			parameters.Add("ReportOutputType", (int)outputType);
			parameters.Add("ForceDownload", forceDownload);
			parameters.Add( "Language", Thread.CurrentThread.CurrentUICulture.Name);
			// Both values come from the thread that builds the link; under en-US they are "en-US"
			// and "M/d/yyyy".
			parameters.Add( "DateFormat", Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern);
			// Caller keys are added after the fixed ones with no filtering; a null dictionary
			// throws when Keys is read.
			foreach (var key in reportParameters.Keys) {
				parameters.Add( key, reportParameters[key]);
			}
			return new UrlCreator(PageId, Url, parameters);
		}
	}
}
