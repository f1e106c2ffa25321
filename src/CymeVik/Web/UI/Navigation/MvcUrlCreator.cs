/*
 * Wraps a fixed URL with no parameters, so Create returns that URL unchanged.
 */
namespace CymeVik.Web.UI.Navigation
{
    public class MvcUrlCreator : UrlCreator
    {
        public MvcUrlCreator(string id, string url)
            : base(id, url, null)
        {
        }

        public override string Create()
        {
            return Url;
        }
    }
}
