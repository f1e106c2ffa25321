/*
 * Lists five administration routes, with Other covering the rest.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum AdministrationRoute
    {
        Topical,
        Enteral,
        ParenteralByInjectionOrInfusion,
        ParenteralOtherThanInjectionOrInfusion,
        Other
    }
}
