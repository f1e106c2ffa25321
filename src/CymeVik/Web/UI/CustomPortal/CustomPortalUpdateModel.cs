/*
 * Base model for portal forms that post back. It carries the submit value, parsed lazily into a
 * CustomPortalFormAction, and a comma-separated list of redirect targets. It routes
 * IValidatableObject validation to a virtual method that subclasses override.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalUpdateModel : CustomPortalModelBase, IValidatableObject
    {
        private CustomPortalFormAction _formAction;

        public string[] RedirectAfterSave { get; set; }

        public string RedirectAfterSaveString { get; set; }

        /// <summary>
        /// Splits RedirectAfterSaveString on commas without trimming. "a,b" gives two entries,
        /// "a,,b" gives three with an empty middle one, and null or empty gives an empty array.
        /// </summary>
        public string[] RedirectAfterSaveArray
        {
            get
            {
                if (string.IsNullOrEmpty(RedirectAfterSaveString))
                {
                    return new string[] { };
                }
                return RedirectAfterSaveString.Split(new[] { ',' });
            }
        }

        public string Submit { get; set; }

        /// <summary>
        /// Built from Submit on first read and then cached, so later changes to Submit are not
        /// seen.
        /// </summary>
        public CustomPortalFormAction FormAction => _formAction ?? (_formAction = new CustomPortalFormAction(Submit));

        public CustomPortalUpdateModel(int portalId, string pagePath, PortalUrlType matchMethod) : base(portalId, pagePath, matchMethod)
        {
        }

        public CustomPortalUpdateModel(HttpRequest request, int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        {
            // Params merges several request collections, so the key is matched without regard to
            // case. When several keys match, the last one read wins, and null keys are skipped.
            foreach (string key in request.Params.AllKeys)
            {
                if (key != null && key.Equals("submit", System.StringComparison.OrdinalIgnoreCase))
                {
                    this.Submit = request.Params[key];
                }
            }
            RedirectAfterSaveString = request[PortalPageFunctionName.RedirectAfterSave.ToString()];
        }

        /// <summary>
        /// The explicit interface member forwards to the protected virtual Validate, which returns
        /// no errors unless a subclass overrides it.
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            return Validate(validationContext);
        }

        protected virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
