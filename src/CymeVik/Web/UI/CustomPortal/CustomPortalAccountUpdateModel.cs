/*
 * Holds the fields a signed-in portal user edits on their own account and adds checks that
 * attributes cannot express. Validate first rejects a changed username that already exists. It
 * then loads the portal by PortalId and reads that portal's project settings from the cache
 * service. First and last name are required only when that project shows subject names. Errors are
 * collected and returned together, so one call can report several fields at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.UserNS;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalAccountUpdateModel : CustomPortalUpdateModel
    {
        public string EmailAddress { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public string Username { get; set; }
        public string OriginalUsername { get; set; }

        /// <summary>
        /// Whether this is required is decided in Validate, by the project's IsSubjectNameShown
        /// setting, not by an attribute here.
        /// </summary>
        [NotRequired]
        public string FirstName { get; set; }

        [NotRequired]
        public string LastName { get; set; }

        public string MiddleInitial { get; set; }

        /// <summary>
        /// Lets the model be created without arguments, as default model binding needs; it passes
        /// portal id 0, an empty page path and PortalUrlType.None to the base.
        /// </summary>
        public CustomPortalAccountUpdateModel()
            : base(0, "", PortalUrlType.None)
        { 
        }

        public CustomPortalAccountUpdateModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        { 
        }

        /// <summary>
        /// Each failed check adds its own entry, so an empty list means the model passed; both name
        /// errors can appear in the same result.
        /// </summary>
        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var reflectionHelper = new ReflectionHelper<CustomPortalAccountUpdateModel>();

            List<ValidationResult> results = new List<ValidationResult>();
            IUserServices userServices = ServiceLocator<IUserServices>.Instance;
            
			// Comparing with the original name means a user who keeps their current username is
			// never told that it is taken.
			if (OriginalUsername != Username)
			{
                if (userServices.DoesUsernameExist(Username, null, null))
                {
                    results.AddErrorMessage(reflectionHelper.PN(v => v.Username), ErrorCode.UsernameExists, 
                        Username);
                }
            }

            // Load the portal object
            var project = ServiceLocator<IPortalServices>.Instance.Get(PortalId).ProjectId;
            // The portal and project settings are fetched on every call, even when both names are
            // filled and the setting is never read.
            var projectValue = CymeVik.Business.Services.Locator.ServiceLocator<ICacheServices>.Instance.GetProjectValue(project);

            // Validate the subject name fields
            if (string.IsNullOrEmpty(FirstName) || string.IsNullOrEmpty(LastName))
            {
                // they are only required if the project has enabled the setting
                if (projectValue.IsSubjectNameShown)
                {
                    // The field label comes from page resources under "CustomPortal_Fields_"
                    // followed by the PN value for the same property the error is attached to, so
                    // a renamed property needs a matching resource.
                    if (string.IsNullOrEmpty(FirstName))
                    {
                        string firstNameLabel = CymeVik.Common.Core.Applications.Resources.ResourceAccessors.Page.Get("CustomPortal_Fields_" +
                            reflectionHelper.PN(v => v.FirstName));
                        results.AddErrorMessage(reflectionHelper.PN(v => v.FirstName), ErrorCode.Required, firstNameLabel);
                    }

                    if (string.IsNullOrEmpty(LastName))
                    {
                        string lastNameLabel = CymeVik.Common.Core.Applications.Resources.ResourceAccessors.Page.Get("CustomPortal_Fields_" +
                            reflectionHelper.PN(v => v.LastName));
                        results.AddErrorMessage(reflectionHelper.PN(v => v.LastName), ErrorCode.Required, lastNameLabel);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// As a static field it is one reference shared by all instances and reachable without a
        /// model object.
        /// </summary>
        public static User.ClassMetadata Metadata = User.ClassMetadata.Instance;
    }
}
