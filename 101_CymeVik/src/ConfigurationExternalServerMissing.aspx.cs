/*
 * Declares an error-handler control that adds no members of its own, so everything it does,
 * including how the error is shown, comes from BaseErrorHandler.
 */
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
public class Errors_Controls_ConfigurationExternalServerMissing : BaseErrorHandler
{
    
}
