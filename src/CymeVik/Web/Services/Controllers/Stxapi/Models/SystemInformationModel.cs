/*
 * Holds the application and database version strings reported as system information.
 */
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Core.Value;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class SystemInformationModel {
		public string ApplicationVersion { get; set; }
		public string DatabaseVersion { get; set; }
	}
}
