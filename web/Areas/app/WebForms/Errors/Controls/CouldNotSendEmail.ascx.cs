/*
 * An error handler control for failed email sends that adds nothing to BaseErrorHandler.
 */
using CymeVik.Web.UI.Core.UserControls;


public class Errors_Controls_CouldNotSendEmail : BaseErrorHandler
{
}
