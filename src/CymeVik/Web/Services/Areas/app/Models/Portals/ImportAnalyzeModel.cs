/*
 * A form model that carries a portal and an uploaded import file.
 */
using System.Web;
using CymeVik.Business.Portals;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.Services.Areas.app.Models.Portals
{
	public class ImportAnalyzeModel : FormModelBase
	{
		public Portal Portal { get; set; }
		public HttpPostedFileBase ImportFile { get; set; }
	}
}
