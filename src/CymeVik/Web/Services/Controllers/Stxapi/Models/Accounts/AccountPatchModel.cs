/*
 * Holds an optional lock flag, an optional verified flag and an auth token for a partial account
 * update.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class AccountPatchModel
    {

        public bool? Locked { get; set; }

        public bool? Verified { get; set; }

        public string AuthToken { get; set; }
    }
}
