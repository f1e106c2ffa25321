/*
 * Holds the inputs for an email request: the kind of message, the target address, account details
 * and an optional portal.
 */
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class EmailRequestModel
    {
        public int? PortalId { get; set; }
        public EmailTypeModel EmailType { get; set; } 
        public string BaseUrl { get; set; } 
        public string EmailAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Members have explicit, non-consecutive numbers, so the numeric value that is sent or stored
    /// stays fixed.
    /// </summary>
    public enum EmailTypeModel
    {
        Welcome = 1,
        ForgotPassword = 3,
        ForgotUsername = 4,
        EmailAddressVerification = 5,
        UnlockAccount = 7
    }
}
