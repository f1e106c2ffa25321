/*
 * Base user control for error pages. It exposes the exception stored in session under "Exception"
 * and offers a back button that returns to the previous page in the session's page history.
 */
using System;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Messaging;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
    public class BaseErrorHandler : UserControl
    {
        #region Properties (1) 

        public Exception Exception
        {
            // Null when nothing is stored under that key; a stored value of another type throws
            // InvalidCastException.
            get { return (Exception)Session["Exception"]; }
        }

        #endregion Properties 

        protected void BackButton_Click(object sender, EventArgs e)
        {
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }
    }
}
