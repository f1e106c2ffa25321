/*
 * Identifies .NET Framework versions, from Fx10 up to Fx35.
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
