/*
 * Save button that, after a successful save, either raises Navigate or returns to the previous
 * page in the session page history.
 */
using System;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Helpers;

namespace CymeVik.Web.UI.Controls.Toolbar
{
    public class SaveAndReturnButton : SaveAndContinueButton
    {
        #region Constructors (1) 

        public SaveAndReturnButton()
        {
            ResourceKey = "SaveAndReturn";
            ID = "SaveAndReturnButton";
        }

        #endregion Constructors 

        #region Delegates and Events (1) 
        
        // Events (1) 

        public event EventHandler<EventArgs> Navigate;

        #endregion Delegates and Events 

        #region Methods (2) 

        // Protected Methods (2) 

        protected override void SaveButton_Click(Object sender, EventArgs e)
        {
            base.SaveButton_Click(sender, e);
            // IsValid is checked after Save, so a failed validation keeps the user on the current
            // page.
            if (Page.IsValid)
            {
                if (Navigate != null)
                {
                    // Subscribers take over navigation, so the current history entry is removed
                    // here instead of moving back to the previous page.
                    ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
                    Navigate(this, EventArgs.Empty);
                }
                else
                {
                    ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
                }
            }
        }

        #endregion Methods 
    }
}
