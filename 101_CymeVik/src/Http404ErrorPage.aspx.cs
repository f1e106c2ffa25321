/*
 * A 404 page that returns null as its data cache parameters.
 */
using System.Collections;
using CymeVik.Web.UI.Core.Pages;

public partial class Errors_Http404ErrorPage : BasePage
{
    protected override IDictionary GetDataCacheParameters()
    {
        return null;
    }

}
