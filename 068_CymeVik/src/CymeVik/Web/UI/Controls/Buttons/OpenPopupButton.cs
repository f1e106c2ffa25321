/*
 * Turns the link's target into a javascript: call that opens the URL in a named popup of the given
 * height and width. NavigateUrl is rewritten just before the base image link renders.
 */
using System;
using System.Web.UI;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class OpenPopupButton : SecureImageLink
    {
        public int PopupHeight { get; set; }
        public int PopupWidth { get; set; }
        public String Target { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            // This runs on every render, so NavigateUrl must hold the plain URL when Render is
            // called.
            NavigateUrl = "javascript: " + 
                JavaScriptUtils.GetOpenPopupScript(NavigateUrl, Target, PopupHeight, PopupWidth);

            base.Render(writer);
        }        
    }
}
