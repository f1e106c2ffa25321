/*
 * Toolbar button that saves the hosting page when clicked, using the SaveAndContinue resource key
 * and a fixed ID. The click handler is attached in OnInit and is virtual, so a subclass can add
 * steps after the save.
 */
using System;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Helpers;

namespace CymeVik.Web.UI.Controls.Toolbar
{
    public class SaveAndContinueButton : ToolbarImageButton
    {
        #region Constructors (1) 

        public SaveAndContinueButton()
        {
            ResourceKey = "SaveAndContinue";
            ID = "SaveAndContinueButton";
        }

        #endregion Constructors 

        #region Methods (2) 

        // Protected Methods (2) 

        protected virtual void SaveButton_Click(Object sender, EventArgs e)
        {
            UpdateEntityBasePage page = Page as UpdateEntityBasePage;
            if (page != null)
            {
                page.Save();
            }
            else
            {
                // On any other host page the click fails with this exception instead of silently
                // doing nothing.
                throw new Exception("Save buttons should only be placed on pages derived from UpdateEntityBasePage.");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Click += SaveButton_Click;
        }

        #endregion Methods 
    }
}
