/*
 * Contract letting a form model carry its FormAction and a referrer URL, both read-write.
 */
using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.UI.Core.Mvc.Model
{
    public interface IFormModel
    {
        FormAction FormAction { get; set; }
        string UrlReferrer { get; set; }
    }
}
