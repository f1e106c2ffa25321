using System;
using CymeVik.Common.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// What anyone may learn of the service: that it answers, its version and its clock.
	/// </summary>
	public class SystemStatusModel
	{
		public string Version { get; set; } = Assemblies.Business?.GetName().Version?.ToString();

		public DateTime ServerTime { get; set; } = DateTime.Now;
	}
}
