using JetBrains.Annotations;

namespace CymeVik.Web.UI.Navigation
{
	/// <summary> Used to help create/create MVC urls, this flows through to the standard UrlCreator it just has
	/// a controller and action to help build the id of the url in javascript </summary>
	public class MvcUrlCreator : UrlCreator
	{
		/// <summary>
		/// The id is Controller.Action plus any suffix, so script can find the link by that id; no
		/// parameter collection is passed because the url is already built.
		/// </summary>
		public MvcUrlCreator([NotNull]string id, [NotNull]string url)
			: base(id, url, null)
		{
		}

		/// <summary>
		/// Returns the url as given, since the query was assembled and encrypted before
		/// construction.
		/// </summary>
		public override string Create()
		{
			return Url;
		}
	}
}
