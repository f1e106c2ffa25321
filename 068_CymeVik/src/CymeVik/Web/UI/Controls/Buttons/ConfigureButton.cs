/*
 * A NewButton variant at 32 resolution whose resource key selects the Configure text.
 */
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class ConfigureButton : NewButton
    {
        public ConfigureButton()
            : base()
        {
            Resolution = ImageResolution.Res_32;
            ResourceKey = "Configure";
        }
    }
}
