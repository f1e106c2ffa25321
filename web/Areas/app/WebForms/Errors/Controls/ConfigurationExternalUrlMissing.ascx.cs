/*
 * An error handler control that adds nothing to BaseErrorHandler.
 */
using CymeVik.Web.UI.Core.UserControls;

public class Errors_Controls_ConfigurationExternalServerMissing : BaseErrorHandler
{
}
