using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;


public partial class Errors_Controls_ConfigurationExternalServerMissing : BaseErrorHandler
{
}
