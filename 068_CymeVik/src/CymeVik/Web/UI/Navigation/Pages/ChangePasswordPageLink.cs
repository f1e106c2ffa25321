/*
 * Builds change-password page URLs that carry an entity id and an expiration time in neutral date
 * form.
 */
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using System;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class ChangePasswordPageLink : PageLink
	{
		public ChangePasswordPageLink(string url, string rootUrl)
			: base(url, rootUrl)
		{ }

		/// <summary>
		/// The caller chooses the expiry time.
		/// </summary>
		public UrlCreator AutoLoginUrlCreator(int entityId, DateTime expires)
		{
			var parameters = new ParameterCollection();
			parameters.Add("EntityId", entityId);
			parameters.Add("ExpirationDateTime", expires.GetNeutralDateTime());
			return UrlCreator(parameters);
		}

		public UrlCreator UrlCreator(int userId)
		{
			var parameters = new ParameterCollection();
			parameters.Add("EntityId", userId);

			// Uses local time from DateTime.Now, so the link expires two minutes after it is
			// built.
			DateTime expire = DateTime.Now;
			expire = expire.AddMinutes(2);	// If they don't act instantly, then it may end up expiring 
			parameters.Add("ExpirationDateTime", expire.GetNeutralDateTime());

			return UrlCreator(parameters);
		}
	}
}
