/*
 * Contract for editing controls that can validate, save and report visibility.
 */
namespace CymeVik.Web.UI.Core.UserControls
{
    public interface IUpdateEntityUserControl
    {
        void Save();
        bool Validate();
        bool Visible { get; }
    }
}
