/*
 * Sets up a popup button that opens "VariableInformation" at 400 by 600 pixels, sets these values
 * before binding, and blanks the text afterwards so that only the image shows.
 */
namespace CymeVik.Web.UI.Controls.Buttons
{
    public class VariableInformationButton : OpenPopupButton
    {
        public override void DataBind()
        {
            Target = "VariableInformation";
            PopupHeight = 400;
            PopupWidth = 600;

            base.DataBind();

            Text = "";
        }
    }
}
