/*
 * Callback that returns a list view's data source as an untyped object.
 */
namespace CymeVik.Web.UI.Controls.ListViews
{
    public delegate object GetDataSourceDelegate();
}
