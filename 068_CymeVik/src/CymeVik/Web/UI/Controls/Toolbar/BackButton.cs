/*
 * A toolbar button labelled by the Back resource. When clicked, it asks the current session's page
 * history to return the user to the previous page.
 */
using System;

namespace CymeVik.Web.UI.Controls.Toolbar
{
    public class BackButton : ToolbarImageButton
    {
        public BackButton()
        {
            ResourceKey = "Back";
            ID = "BackButton";
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Click += BackButton_Click;
        }

        void BackButton_Click(object sender, EventArgs e)
        {
            Core.ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }
    }
}
