/*
 * A popup button preset to the "FindUsages" resource and target, with a 700 by 400 popup, whose
 * text is cleared after base binding.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    public class FindUsagesButton : OpenPopupButton {
        public override void DataBind() {
            ResourceKey = "FindUsages";
            Target = "FindUsages";
            PopupHeight = 400;
            PopupWidth = 700;
            base.DataBind();
            Text = "";
        }
    }
}
