/*
 * Describes an IIS web application by its virtual and physical path.
 */
namespace CymeVik.Web.UI.Core.Iis
{
    public interface IIisWebApplication
    {
        string Path { get; }

        string PhysicalPath { get; }
    }
}
