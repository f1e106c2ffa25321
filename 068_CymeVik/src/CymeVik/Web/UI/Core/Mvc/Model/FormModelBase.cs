/*
 * Base for form models: MVC calls the explicit IValidatableObject.Validate, which forwards to the
 * protected virtual Validate, so subclasses override that to return their errors; the default
 * empty list means the form is valid.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CymeVik.Web.UI.Core.Mvc;
using System.Collections.Generic;

namespace CymeVik.Web.UI.Core.Mvc.Model {
  public class FormModelBase : IFormModel, IValidatableObject {
    public CymeVik.Web.App._mvc.Models.FormAction FormAction { get; set; }
    public string UrlReferrer { get; set; }

    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext) {
      return Validate(validationContext);
    }

    protected virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext) {
      return new List<ValidationResult>();
    }
  }
}
