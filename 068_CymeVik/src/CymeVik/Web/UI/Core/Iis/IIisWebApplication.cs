/*
 * Describes an IIS web application by its path and physical path.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	//  http://msdn.microsoft.com/en-us/library/aa347363(VS.85).aspx

	public interface IIisWebApplication
	{
		string Path { get; }
		string PhysicalPath { get; }
	}
}
