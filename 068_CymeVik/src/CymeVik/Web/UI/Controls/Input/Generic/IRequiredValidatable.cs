/*
 * Settings a control exposes for required-field validation; Required is nullable, allowing an
 * unset state.
 */
namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public interface IRequiredValidatable
    {
        string EntityName { get; set; }
        string LabelResourceKey { get; set; }
        bool? Required { get; set; }
    }
}
