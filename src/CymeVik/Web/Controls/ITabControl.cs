/*
 * Exposes a tab control's identifier and its selected tab index, which can be read and set.
 */
namespace CymeVik.Web.Controls
{
    public interface ITabControl
    {
        int SelectedTabIndex { get; set; }
        string ID { get; }
    }
}
