// Part of the stand-in for Telerik's controls, written from the project's calls; not the vendor's
// code. Pages import Telerik.Web.UI.Map.GeoConversion but call nothing in it; this internal marker
// only makes the namespace exist.

namespace Telerik.Web.UI.Map.GeoConversion
{
    internal static class NamespaceMarker
    {
    }
}
