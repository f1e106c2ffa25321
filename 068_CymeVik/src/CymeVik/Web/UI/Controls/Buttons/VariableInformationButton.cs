/*
 * Fixes the popup button to a 600 by 400 window named VariableInformation, takes its image
 * resolution from the user's page preference, and clears Text after the base bind.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class VariableInformationButton : OpenPopupButton
    {
        public override void DataBind()
        {
            Target = "VariableInformation";
            
            PopupHeight = 400;
            PopupWidth = 600;

            Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;

            base.DataBind();

            Text = "";
        }
    }
}
