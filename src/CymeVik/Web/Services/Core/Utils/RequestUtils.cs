/*
 * Extension methods that pull client details from a Web API request. The device id comes from the
 * X-Device-Authentication cookie, and the remote IP address comes from whichever hosting property
 * the request carries.
 */
using System;
using System.Net.Http;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core.Utils
{
    public static class RequestUtils
    {
        public static Guid? GetDeviceId(this HttpRequestMessage request)
        {
            string deviceCookieValue = WebApiUtils.GetValueFromCookie(request, "X-Device-Authentication");

            // A missing or malformed cookie value yields null instead of throwing.
            if (!Guid.TryParse(deviceCookieValue, out var deviceId))
            {
                return null;
            }

            return deviceId;
        }

        public static string GetIpAddress(this HttpRequestMessage request)
        {
            bool containsHttpContextObject = request.Properties.ContainsKey("MS_HttpContext");
            string remoteEndpointMessageName = System.ServiceModel.Channels.RemoteEndpointMessageProperty.Name;
            bool containsRemoteEndpointMessageProperty = request.Properties.ContainsKey(remoteEndpointMessageName);

            // The HttpContext entry, present under web hosting, is preferred, and the WCF remote
            // endpoint property is the fallback. A request carrying neither returns null.
            if (containsHttpContextObject)
            {
                var httpContext = ((System.Web.HttpContextWrapper)request.Properties["MS_HttpContext"]);
                return httpContext.Request.UserHostAddress;
            }

            if (containsRemoteEndpointMessageProperty)
            {
                var remoteEndpointMessage = ((System.ServiceModel.Channels.RemoteEndpointMessageProperty)request.Properties[remoteEndpointMessageName]);
                return remoteEndpointMessage.Address;
            }

            return null;
        }
    }
}
