/*
 * Exposes an IIS application pool by its name only.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	public interface IIisApplicationPool
	{
		string Name { get; }
	}
}
