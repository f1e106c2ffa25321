/*
 * Contract for controls exposing a toolbar project drop and a change callback.
 */
using CymeVik.Web.UI.Controls.Toolbar;

namespace CymeVik.Web.UI.Controls.Input.DataBound
{
    public interface IProjectSelector
    {
        ToolbarProjectDrop ProjectDropControl { get; }
        void OnProjectChanged();
    }
}
