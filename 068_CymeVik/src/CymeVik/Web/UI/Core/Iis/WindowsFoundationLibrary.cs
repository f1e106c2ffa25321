/*
 * Enumerates the Windows foundation libraries Wcf, Wpf, Wf and CardSpace.
 */
namespace CymeVik.Web.UI.Core.Iis
{
	public enum WindowsFoundationLibrary
	{
		Wcf,
		Wpf,
		Wf,
		CardSpace
	}
}
