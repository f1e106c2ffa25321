using System;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	/// <summary>
	/// Generates a standardized link to a page that takes an entity id and automatically infers the project id to send along with the page request.
	/// </summary>
	/// <remarks>
	/// For those pages in the system that require security on a project, this class is most useful.
	/// </remarks>
	public class EntityIdAutoProjectIdPageLink : PageLink {
		/// <summary>
		/// Initializes a new instance of the <see cref="EntityIdAutoProjectIdPageLink"/> class.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <param name="rootUrl">The root URL.</param>
		public EntityIdAutoProjectIdPageLink (String url, String rootUrl) : base(url, rootUrl) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityIdAutoProjectIdPageLink"/> class.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <param name="rootUrl">The root URL.</param>
		/// <param name="idSuffix">The id suffix.</param>
		public EntityIdAutoProjectIdPageLink (String url, String rootUrl, String idSuffix) : base(url, rootUrl, idSuffix) {
		}

		/// <summary>
		/// Gets the URL creates for the entity id.
		/// </summary>
		/// <param name="entityId">The entity id.</param>
		/// <returns></returns>
		public UrlCreator UrlCreator (Int32 entityId) {
			// The entity id is added to the project parameters of the current request, so the link
			// carries the inferred project id.
			var parameterCollection = ProjectParameterCollection;
			parameterCollection.Add("EntityId", entityId);

			return UrlCreator(parameterCollection);
		}

		/// <summary>
		/// Gets the URL creates for the entity id.
		/// </summary>
		/// <param name="entityId">The entity id.</param>
		/// <param name="isSecondaryEncounter">if set to <c>true</c> [is secondary encounter].</param>
		/// <returns></returns>
		public UrlCreator UrlCreator(int entityId, bool isSecondaryEncounter)
		{
			// Same as the single id overload, plus a flag for a secondary encounter.
			var parameterCollection = ProjectParameterCollection;
			parameterCollection.Add("EntityId", entityId);
			parameterCollection.Add("IsSecondaryEncounter", isSecondaryEncounter);

			return UrlCreator(parameterCollection);
		}

		/// <summary>
		/// Gets the URL creates for the project id and entity id.
		/// </summary>
		/// <param name="projectId">The project id.</param>
		/// <param name="entityId">The entity id.</param>
		/// <returns></returns>
		public UrlCreator UrlCreator (Int32 projectId, Int32 entityId) {
			// A fresh collection is used here, so the explicit project id replaces anything
			// inferred from the current request.
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("ProjectId", projectId);
			parameterCollection.Add("EntityId", entityId);

			return UrlCreator(parameterCollection);
		}
	}
}
