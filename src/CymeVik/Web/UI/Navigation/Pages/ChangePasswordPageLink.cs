/*
 * Builds change-password page links that carry a user id under EntityId and an expiry time
 * converted by DateUtils.GetNeutralDateTime.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ChangePasswordPageLink : PageLink
    {
        public ChangePasswordPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        /// <summary>
        /// Here the caller chooses the expiry time.
        /// </summary>
        public UrlCreator AutoLoginUrlCreator(int entityId, DateTime expires)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("EntityId", entityId);
            parameters.Add("ExpirationDateTime", DateUtils.GetNeutralDateTime(expires));
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int userId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("EntityId", userId);
            // The expiry is always two minutes after building, in local time: a link built at
            // 14:00:00 carries 14:02:00 before conversion.
            var expiration = DateTime.Now.AddMinutes(2);
            parameters.Add("ExpirationDateTime", DateUtils.GetNeutralDateTime(expiration));
            return UrlCreator(parameters);
        }
    }
}
