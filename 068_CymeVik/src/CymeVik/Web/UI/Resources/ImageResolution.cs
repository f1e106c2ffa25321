/*
 * Image sizes whose numeric values match their names, plus NotSet zero.
 */
namespace CymeVik.Web.UI.Resources
{
    public enum ImageResolution
    {
        NotSet = 0,
        R16 = 16,
        R24 = 24,
        R32 = 32,
        R48 = 48
    }
}
