/*
 * Form model for the login warning page, pairing a Captcha-attributed answer with the validation
 * warnings to display.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Validation;
using Cymevik.Web.UI.Captcha;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.System
{
  public class LoginWarningModel : FormModelBase
  {
    [Captcha]
    public string Captcha { get; set; }

    public IList<ValidationMessage> Warnings { get; set; }
  }
}
