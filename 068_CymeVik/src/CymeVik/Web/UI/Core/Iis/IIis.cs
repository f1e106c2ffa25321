/*
 * Describes an IIS server that can create a site on a port, list application pools and sites, and
 * report its version as a string; IisVersion lists versions 4 through 7.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	using System.Collections.Generic;

	// http://msdn.microsoft.com/en-us/library/aa347368(VS.85).aspx

	public interface IIis
	{
		void CreateWebSite(string name, string physicalPath, int port);
		List<IIisApplicationPool> GetApplicationPools();
		List<IIisWebSite> GetWebSites();
		string Version { get; }
	}

	public enum IisVersion
	{
		Iis4,
		Iis5,
		Iis51,
		Iis6,
		Iis7
	}
}
