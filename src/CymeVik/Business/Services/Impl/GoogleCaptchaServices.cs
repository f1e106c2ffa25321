/*
 * Checks a captcha token against the verify service configured in application settings and turns
 * the reply into pass or fail. Verify skips the call when the configured minimum score is zero.
 * Otherwise it builds the request URL with GetUrl, posts it, logs any returned error codes through
 * LogErrors, and compares the score, scaled to tenths, with the minimum. Any exception during the
 * call is logged and treated as a pass.
 */
using Newtonsoft.Json;
using CymeVik.Business.Config;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Http.Client;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace CymeVik.Business.Services.Impl
{
    public class GoogleCaptchaServices : IGoogleCaptchaServices
    {
        #region Types

        /// <summary>
        /// The shape of the service's JSON reply. JsonProperty maps the two names that are not
        /// valid C# identifiers, and the rest bind through Newtonsoft's case-insensitive name
        /// matching.
        /// </summary>
        public class ResponseToken
        {
            public bool Success { get; set; }

            [JsonProperty("challenge_ts")]
            public DateTime ChallengeTimestamp { get; set; }

            public float Score { get; set; }

            [JsonProperty("error-codes")]
            public string []ErrorCodes { get; set; }

            public string Hostname { get; set; }
        }

        #endregion

        #region Public Methods

        public async Task<bool> Verify(string token, string remoteIpAddress)
        {
            int minPassScore = ApplicationContext.CymeVikSettings.CaptchaMinPassScore;
            // A minimum of zero turns verification off, so every token passes without contacting
            // the service.
            if (minPassScore == 0)
            {
                return true;
            }

            var url = GetUrl(token, remoteIpAddress);

            try
            {
                // Call GoogleCaptcha to get status
                var response = await HttpClient.Post<object, ResponseToken>(url, null).ConfigureAwait(false);

                // Log Errors
                LogErrors(response.ErrorCodes);

                // Passed if request was OK and the score is greater than the Min Score required
                int Responsescore = (int) Math.Round (response.Score * 10);
                // The score is a fraction and is scaled to tenths and rounded to match the integer
                // setting. For example, 0.46 becomes 4.6, rounds to 5 and passes a minimum of 5,
                // while 0.44 rounds to 4 and fails.
                return response.Success && Responsescore >= minPassScore;
                
            }
            catch (Exception ex)
            {
                // Log Error
                var errorMessage = "Error ($" + ex.Message + ") calling Google Recaptcha for IP address $" + remoteIpAddress + " and token $" + token;
                // The failure is logged and the method still returns true, so an exception does
                // not block the caller.
                Error.Error(errorMessage);

                // Continue...
                return true;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds the query string from the configured secret, the token and the client IP, and
        /// appends it to the configured verify URL.
        /// </summary>
        private static string GetUrl(string token, string ipAddress)
        {
            var apiUrl = ApplicationContext.CymeVikSettings.CaptchaVerifyUrl;
            var privateKey = ApplicationContext.CymeVikSettings.CaptchaPrivateKey;
            return apiUrl + "?" + System.Web.HttpUtility.UrlPathEncode("secret=" + privateKey + "&response=" + token + "&remoteip=" + ipAddress);
        }

        private static void LogErrors(ICollection<string> errorCodes)
        {
            // Nothing is logged for a null or empty list, which guarantees the trim below always
            // has a trailing comma to remove. For example, codes a and b are logged as "Error
            // calling Captcha: a,b".
            if (errorCodes == null || errorCodes.Count == 0) return;

            var sb = new StringBuilder("Error calling Captcha: ");
            foreach (var errorCode in errorCodes)
            {
                sb.Append(errorCode).Append(",");
            }
            // Remove last ',' character
            sb.Length -= 1;

            Error.Error(sb);
        }

        #endregion
    }
}
