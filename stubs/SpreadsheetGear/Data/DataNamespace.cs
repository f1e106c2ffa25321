// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). The project names this namespace in a using directive but calls nothing in it; this
// type only makes the namespace exist.
namespace SpreadsheetGear.Data
{
    internal static class DataNamespace
    {
    }
}
