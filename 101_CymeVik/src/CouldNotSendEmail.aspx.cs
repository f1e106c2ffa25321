/*
 * An error-handler control with no members; BaseErrorHandler supplies all behavior.
 */
using CymeVik.Web.UI.Core.UserControls;
public class Errors_Controls_CouldNotSendEmail : BaseErrorHandler
{
    
}
