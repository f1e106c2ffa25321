/*
 * Names the Windows foundation libraries WCF, WPF, WF and CardSpace.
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
