/*
 * Represents one IIS web site: it adds applications, optionally creating their pool, lists them,
 * checks or registers MIME types by extension, and tests port bindings.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	using System.Collections.Generic;

	// http://msdn.microsoft.com/en-us/library/aa347373(VS.85).aspx

	public interface IIisWebSite
	{
		void CreateApplication(string path, string physicalPath, string applicationPoolName, bool createPool);
		List<IIisWebApplication> GetWebApplications();

		bool HasMimeType(string extension);
		void RegisterMimeType(string extension, string mimeType);


		string Id { get; }
		string Name { get; }
		bool HasPort(int port);
	}
}
