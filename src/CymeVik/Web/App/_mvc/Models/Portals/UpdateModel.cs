/*
 * Holds the form fields for editing a portal: identity, host settings, registration and
 * notification switches, site choice, user type and a row version. Validate, overriding
 * FormModelBase, runs three PortalValidator checks on code, FQDN and name. It turns each failure
 * into a ValidationResult tied to the matching property name. SiteId is a required string, and
 * SiteIdInt converts it to an integer on each read.
 */
namespace CymeVik.Web.App._mvc.Models.Portals
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Data.Linq;

    using CymeVik.Business.Portals;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Web.UI.Core.Mvc.Extensions;
    using CymeVik.Web.UI.Core.Mvc.Model;

    public class UpdateModel : FormModelBase
    {
        #region Public Properties

        public bool AllowAnonymousDataEntry { get; set; }

        public bool AllowRegistration { get; set; }

        public string Code { get; set; }

        public string DefaultPortalName { get; set; }

        public string Description { get; set; }

        public string Fqdn { get; set; }

        public bool IsDefault { get; set; }

        public string Name { get; set; }

        public int PortalId { get; set; }

        public PortalUrlType PreferredUrlType { get; set; }

        public int ProjectId { get; set; }

        /// <summary>
        /// The row version is kept as a System.Data.Linq Binary so it can be sent back with the
        /// update.
        /// </summary>
        public Binary RowVersion { get; set; }

        public bool SendEncounterDueNotifications { get; set; }

        [Required]
        public string SiteId { get; set; }

        public int SiteIdInt
        {
            get
            {
                // The value is not cached, so it follows the current SiteId each time it is read.
                return TypeConvert.ChangeType<int>(SiteId);
            }
        }

        public IEnumerable<global::System.Web.Mvc.SelectListItem> SiteListItems { get; set; }
        
        public PortalUserType UserType { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// All three checks always run, so one failure does not hide the others. An empty list
        /// means the model passed these checks.
        /// </summary>
        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Member names come from Portal's Code, Fqdn and Name properties. Each error is
            // attached to that field name rather than to the whole form.
            var portalHelper = new ReflectionHelper<Portal>();
            var errors = new List<ValidationResult>();

            // The code check also uses the preferred URL type and the name. The FQDN check uses
            // the portal id and name.
            var codeError = PortalValidator.IsCodeValid(this.PortalId, this.PreferredUrlType, this.Code, this.Name);
            if (codeError != null)
            {
                errors.Add(new ValidationResult(codeError.ToValidationMessage().GetErrorMessage(), new[] { portalHelper.PropertyName(p => p.Code) }));
            }

            var fqdnError = PortalValidator.IsFqdnValid(this.PortalId, this.Fqdn, this.Name);
            if (fqdnError != null)
            {
                errors.Add(new ValidationResult(fqdnError.ToValidationMessage().GetErrorMessage(), new[] { portalHelper.PropertyName(p => p.Fqdn) }));
            }

            // Only the name check receives ProjectId, along with the portal id.
            var nameError = PortalValidator.IsNameValid(this.ProjectId, this.PortalId, this.Name);
            if (nameError != null)
            {
                errors.Add(new ValidationResult(nameError.ToValidationMessage().GetErrorMessage(), new[] { portalHelper.PropertyName(p => p.Name) }));
            }

            return errors;
        }

		#endregion
	}
}
