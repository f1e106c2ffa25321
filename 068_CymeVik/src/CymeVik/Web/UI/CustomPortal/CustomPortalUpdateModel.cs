/*
 * Base class for portal form models that post back a submit value and may redirect after saving.
 * It turns the request's submit parameter into a CustomPortalFormAction. It also routes
 * IValidatableObject validation to a protected virtual method that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using CymeVik.Business.Portals;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalUpdateModel: CustomPortalModelBase, IValidatableObject
	{
		private CustomPortalFormAction _formAction;

		public string[] RedirectAfterSave { get; set; }

		public string RedirectAfterSaveString { get; set; }

		public string[] RedirectAfterSaveArray
		{
			get
			{
				// An empty or missing value gives an empty array; otherwise the value is split on
				// commas, so "a,b" gives ["a", "b"].
				if (String.IsNullOrEmpty(RedirectAfterSaveString))
				{
					return new string[0];
				}

				return RedirectAfterSaveString.Split(',');
			}
		}

		public string Submit { get; set; }

		public CustomPortalFormAction FormAction
		{
			// Built from Submit on first read and cached, so changing Submit afterwards does not
			// change the action.
			get { return _formAction ?? (_formAction = new CustomPortalFormAction(Submit)); }
		}

		#region Constructor

		public CustomPortalUpdateModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
			// empty
		}

		public CustomPortalUpdateModel(HttpRequest request, int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
			foreach (string key in request.Params.AllKeys)
			{
				// The key is matched case-insensitively, so "Submit" or "SUBMIT" also sets Submit.
				if (key != null && key.Equals("submit", StringComparison.OrdinalIgnoreCase))
				{
					Submit = request.Params[key];
				}
			}

			RedirectAfterSaveString = request[PortalPageFunctionName.RedirectAfterSave.ToString()];
		}

		#endregion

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
