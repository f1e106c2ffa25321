/*
 * Enumerates framework versions, Fx10 through Fx35, in ascending order.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	public enum FrameworkVersion
	{
		Fx10,
		Fx11,
		Fx20,
		Fx30,
		Fx35
	}
}
