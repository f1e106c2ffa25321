using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.UI.Core.Mvc.Model
{
    /// <summary>
    /// Interface for the form post model. A post model is the model of an action that submits data,
    /// which include for example "save" or "save and new". This interface identifies the things that
    /// a post model must contain so after we get the request and decode the apropriate model, then
    /// we can find out where we need to return once we're done.
    /// </summary>
    public interface IFormModel
    {
        /// <summary>
        /// After the posted model is decoded, FormAction and UrlReferrer tell the handler what was
        /// done and where to return.
        /// </summary>
        FormAction FormAction { get; set; }

        string UrlReferrer { get; set; }
    }
}
