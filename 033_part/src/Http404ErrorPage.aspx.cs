/*
 * A 404 error page that supplies null data cache parameters.
 */
using System.Collections;
using System.Web;
using CymeVik.Web.UI.Core.Pages;

public partial class Errors_Http404ErrorPage : BasePage
{
    protected override IDictionary GetDataCacheParameters()
    {
        return null;
    }
}
