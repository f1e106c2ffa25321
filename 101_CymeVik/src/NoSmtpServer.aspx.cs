/*
 * Declares the error-handler control for a missing SMTP server; it binds itself on every load, and
 * BaseErrorHandler supplies the rest.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Query.Request;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Properties;
using CymeVik.Web.UI.Resources.Email;
using CymeVik.Web.UI.Utils;

public class Errors_Controls_NoSmtpServer : BaseErrorHandler
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binds on each request, postbacks included, so the control's binding expressions are
        // evaluated without the page calling DataBind.
        DataBind();
    }
    
}
