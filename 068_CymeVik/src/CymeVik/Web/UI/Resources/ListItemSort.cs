/*
 * How list items are sorted: not at all, by value, or by text.
 */
namespace CymeVik.Web.UI.Resources
{
    public enum ListItemSort
    {
        None,
        Value,
        Text
    }
}
