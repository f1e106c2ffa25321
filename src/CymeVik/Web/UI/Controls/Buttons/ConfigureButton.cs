/*
 * A NewButton preset to the "Configure" resource key at resolution R32.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    public class ConfigureButton : NewButton {
        public ConfigureButton() {
            Resolution = Common.Core.Applications.ImageResolution.R32;
            ResourceKey = "Configure";
        }
    }
}
