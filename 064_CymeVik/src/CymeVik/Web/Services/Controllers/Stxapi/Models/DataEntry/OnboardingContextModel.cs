/*
 * Groups what an onboarding request carries: an authorization string, the account, an encounter
 * and a reCAPTCHA token.
 */
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class OnboardingContextModel
    {
        public string Authorization { get; set; }
        public AccountModel Account { get; set; }
        public EncounterModel Encounter { get; set; }
        public string RecaptchaToken { get; set; }
    }
}
