/*
 * Builds a query-string fragment of a single name=value pair, named by MvcRequestParameter.P, that
 * carries user and login parameters packed into one value. Each method fills a
 * ParameterCollection, whose constructor flag decides encryption, and passes its ToEncryptedString
 * result to GetParameter.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Applications
{
    public static class UrlProviderUtils
    {
        public static string GetAutoLoginQueryString(
            bool encryptParameters,
            int userId, 
            int? projectId, 
            bool resetPassword, 
            DateTime? expirationDate)
        {
            var parameters = new ParameterCollection(encryptParameters);
            parameters.Add(MvcRequestParameter.UserId, userId);
            parameters.Add(MvcRequestParameter.ProjectId, projectId);
            parameters.Add(MvcRequestParameter.ResetPassword, resetPassword);
            parameters.Add(MvcRequestParameter.ExpirationDate, expirationDate);
            
            return GetParameter(parameters.ToEncryptedString());
        }
        public static string GetResetPasswordQueryString(bool encryptParameters, int userId)
        {
            var parameters = new ParameterCollection(encryptParameters);
            parameters.Add(MvcRequestParameter.UserId, userId);

            // For the same arguments this gives the same string as GetEncryptedParameter.
            return GetParameter(parameters.ToEncryptedString());
        }

        public static string GetEncryptedParameter(bool encryptParameters, int userId)
        {
            var parameters = new ParameterCollection(encryptParameters);
            parameters.Add(MvcRequestParameter.UserId, userId);

            return GetParameter(parameters.ToEncryptedString());
        }

        private static string GetParameter(string value)
        {
            // The value is appended as is, with no URL escaping here.
            return MvcRequestParameter.P + "=" + value;

        }
    }
}
