/*
 * Base for form models, holding the submitted form action and referrer and routing validation to
 * an overridable method.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.UI.Core.Mvc.Model
{
    public class FormModelBase : IFormModel, IValidatableObject
    {
        #region Properties

        public FormAction FormAction { get; set; }

        public string UrlReferrer { get; set; }

        #endregion

        /// <summary>
        /// The explicit interface method forwards to the protected Validate, so subclasses override
        /// that; the default returns an empty list, meaning no errors.
        /// </summary>
        IEnumerable<ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(ValidationContext validationContext)
        {
            return Validate(validationContext);
        }

        protected virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
