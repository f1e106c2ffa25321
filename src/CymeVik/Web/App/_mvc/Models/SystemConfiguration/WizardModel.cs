/*
 * An empty model with no state, handed to the wizard view.
 */
namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class WizardModel
    {
        public WizardModel()
        {   
        }
    }
}
