/*
 * Validates the reference ID when a subject's identity form is posted. It requires a non-empty
 * ReferenceId and rejects a changed one that already exists for the current session's customer.
 * Each error is attached to the ReferenceId property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Model;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.App._mvc.Models.Subject
{
    public class UpdateIdentityModel: FormModelBase
    {
        public static Business.SubjectsNS.Subject.ClassMetadata Metadata = Business.SubjectsNS.Subject.ClassMetadata.Instance;

        /// <summary>
        /// The ID of the subject being modified, or null for a new subject.
        /// </summary>
        [NotRequired]
        public int? SubjectId { get; set; }

        [NotRequired]
        public string ReferenceId { get; set; }

        /// <summary>
        /// When ReferenceId equals this value, the uniqueness lookup is skipped, so an existing
        /// subject keeping its ID does not clash with itself.
        /// </summary>
        public string OriginalReferenceId { get; set; }   
        
        public bool GenerateReferenceId { get; set; }

        public bool HasAccessToProjectThatShowsNames { get; set; }

        public bool IsCreatingIdentity { get; set; }

        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }

        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var helper = new ReflectionHelper<UpdateIdentityModel>();
            var errors = new List<ValidationResult>();

            // The uniqueness check is scoped to this customer's ID, so the same reference ID can
            // exist under another customer.
            var customer = CymeVikPrincipal.Current.Session.Customer;

            // New subjects (null SubjectId) are always checked, even when GenerateReferenceId is
            // set. Existing subjects are checked only when it is not set.
            if (GenerateReferenceId == false || SubjectId == null)
            {
                var referenceId = helper.PN(v => v.ReferenceId);

                // Null and empty both give Required, but whitespace-only text passes this check.
                if (String.IsNullOrEmpty(ReferenceId))
                {
                    errors.AddErrorMessage(referenceId, ErrorCode.Required, referenceId);
                }
                else if (ReferenceId != OriginalReferenceId && SubjectManager.DoesReferenceIdExist(customer.CustomerId, ReferenceId))
                {
                    // The rejected value is passed as the message argument.
                    errors.AddErrorMessage(referenceId, ErrorCode.ReferenceIdIsNotUnique, ReferenceId);
                }
            }

            // An empty list means the ID passed.
            return errors;
        }
    }
}
