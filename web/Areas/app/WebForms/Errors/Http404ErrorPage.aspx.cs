/*
 * The HTTP 404 error page; it supplies no data cache parameters.
 */
using System.Collections;
using CymeVik.Web.UI.Core.Pages;

public class Errors_Http404ErrorPage : BasePage
{

    protected override IDictionary GetDataCacheParameters()
    {
        return null;
    }
}
