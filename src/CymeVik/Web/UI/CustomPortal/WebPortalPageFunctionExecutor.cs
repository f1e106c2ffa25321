using System;
using System.Text;
using System.Web;
using CymeVik.Business.Portals;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Web.UI.CustomPortal
{
	/// <summary>
	/// Handles the functions from Pages.
	/// </summary>
	public class WebPortalPageFunctionExecutor : PortalPageFunctionExecuter
	{
		/// <summary>
		/// Holds the Form action=method tag with {0} for the url, and {1} for the post/get method of the form.
		/// </summary>
		public const string FormTemplate = "<form action='{0}' method='{1}'>";

		public const string HiddenInputTemplate = "<input name='{0}' value='{1}' type='hidden' />";

		private const string ScriptTemplate = "<script src='{0}' type='text/javascript'></script>";
		private const string LinkTemplate = "<link href='{0}' rel='stylesheet' type='text/css' />";

		private string ApplicationPath { get; set; }

		private HtmlHelper<PageModel> _htmlHelper;

		public string AdditionalDocumentHeadContent
		{
			get
			{
				var builder = new StringBuilder();

				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/core.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.app.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.constants.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.SessionTimer.js")));
				
				// This exposes the app root to the client scripts loaded above. It runs after
				// stx.constants.js, so that object already exists.
				builder.AppendLine(string.Format("\r\n\t<script>\r\n\t\tstx.constants.applicationPath = '{0}';\r\n\t</script>\r\n", ApplicationPath));
				return builder.ToString();
			}
		}

		public string AdditionalDocumentHeadContentForVariablePanel
		{
			get
			{
				var builder = new StringBuilder();

				// styles
				builder.AppendLine(string.Format(LinkTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Content/themes/base/jquery-ui.css")));

				// core scripts
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/st.utils.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.Dialog.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.PopupDialog.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.Business.Utils.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariableMetaData.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Calculation.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Calculator.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.ContextMenu.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.ControlFunctions.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Controller.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Utils.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.UIAdapters.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.UIAdapters.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.VisualAnalogScale.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Validation.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Variable.js")));
				// The Areas/app scripts are loaded after the _content ones in this panel, which is
				// the reverse of the page head above.
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/core.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.constants.js")));
				builder.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.SessionTimer.js")));

				return builder.ToString();
			}
		}

		public WebPortalPageFunctionExecutor(Portal portal, PortalPage page, string applicationPath) : base(portal, page, applicationPath)
		{
		}

		/// <summary>
		/// Used by the VariablePanel component, different than the other InsertPageHtml because there is no request context and inline errors are not supported nor the redirect for unauthorized
		/// </summary>
		/// <param name="htmlHelper"></param>
		/// <param name="applicationPath"></param>
		/// <param name="page"></param>
		/// <param name="addAdditionalScript"></param>
		/// <returns></returns>
		public string GeneratePageHtmlForVariablePanel(HtmlHelper<PageModel> htmlHelper, string applicationPath, PortalPage page, bool addAdditionalScript = true)
		{
			_htmlHelper = htmlHelper;
			ApplicationPath = applicationPath;
			Page = page; //set the page here so we don't have to set it when calling replace.

			// Page must be assigned first, because Replace and CreateFormTag read it while
			// functions are being replaced.
			page.ReplaceFunctions(this, true);

			return page.ConsolidatedTemplate;
		}

		public override string Replace(PortalPageFunction function)
		{
			//check the rest of these we give the parent first shot at parsing this so the base replacer can do things
			var result = base.Replace(function);

			if(result != null)
				return result;

			var portalPageService = ServiceLocator<IPortalPageServices>.Instance;

			//check for variable functions
			var variableResult = HandleVariableFunctions(function.Definition.Name);
			if(variableResult != null)
				return variableResult;

			switch(function.Definition.Name)
			{
				case Business.Portals.PortalPageFunctionName.BeginForm:
					return CreateFormTag(function);
				case PortalPageFunctionName.BrowserCssClass:
					return BrowserUtils.GetBrowserCssClass();
				case PortalPageFunctionName.EndForm:
					return "</form>";
				case PortalPageFunctionName.Portal_Url:
					//need to get the url from the request since we don't output it from the service now.
					//need to get the hostname and path to root of the app
					return UrlUtils.CreateExternalUrl(_htmlHelper.ViewContext.RequestContext.HttpContext.Request.Url, "");
				case PortalPageFunctionName.RedirectAfterSave:
					var behaviorType = function.ParameterDictionary[PortalPageFunctionParameterName.BehaviorType].Value;
					var pageCode = function.ParameterDictionary[PortalPageFunctionParameterName.PageCode].Value;

					//even though this is just a hidden input, we need to put it into the html body of the page for it to be detected.
					return HiddenInput(PortalPageFunctionName.RedirectAfterSave, behaviorType + ":" + pageCode);
				case PortalPageFunctionName.ValidationSummary:
					var validationSummary = _htmlHelper.ValidationSummary();
					return validationSummary == null ? "" : validationSummary.ToString();
			}

			// Unknown function names render as nothing rather than failing the page.
			return ""; //this shouldn't happen.
		}

		private string CreateFormTag(PortalPageFunction function)
		{
			var action = function.ParameterDictionary[PortalPageFunctionParameterName.PortalAction].GetValue<PortalAction>();

			//get the portal action from the parameters so we know what to submit to, with the appropriate hidden post variables.
			var html = new StringBuilder();
			// The form always posts back to the current page's own path.
			html.AppendFormat(FormTemplate, CreateUrl(Page.Path), "post");

			//append the required parameters for each type: hidden fields to contain necessary info to process the form.

			//the transition table in processor will check to make sure it matches, otherwise return unauthorized
			html.Append(HiddenInput(PortalPageFunctionParameterName.PortalAction, action));

			//check for original whatever for forms to detect change (username, email)
			if(action == PortalAction.AccountUpdate)
			{
				// This reads User.Username with no null check, so an AccountUpdate form expects a
				// user to be present.
				html.Append(HiddenInput(PortalPageFunctionParameterName.OriginalUsername, User.Username));
			}

			if(action == PortalAction.ChangePassword || action == PortalAction.SetPassword)
				html.Append(HiddenInput("UserId", EncryptionUtils.EncryptModelParameter("UserId", User.UserId)));

			var pageParam1 = function.ParameterDictionary[PortalPageFunctionParameterName.PageParam1].Value;
			var pageParam2 = function.ParameterDictionary[PortalPageFunctionParameterName.PageParam2].Value;
			var pageParam3 = function.ParameterDictionary[PortalPageFunctionParameterName.PageParam3].Value;

			//Output all the params if available.
			if(string.IsNullOrEmpty(pageParam1) == false)
				html.Append(HiddenInput(PortalPageFunctionParameterName.PageParam1, pageParam1));
			if(string.IsNullOrEmpty(pageParam2) == false)
				html.Append(HiddenInput(PortalPageFunctionParameterName.PageParam2, pageParam2));
			if(string.IsNullOrEmpty(pageParam3) == false)
				html.Append(HiddenInput(PortalPageFunctionParameterName.PageParam3, pageParam3));

			switch(action)
			{
				case PortalAction.AccountUpdate:
					// The last update date is posted back with the form.
					html.Append(HiddenInput("LastUpdateDate", User.LastUpdateDate));
					break;

				case PortalAction.Register:
					//handling screening complete registration where original user information is available to update.
					if(User != null)
					{
						// This writes a second OriginalUsername input under a literal name. It
						// equals the parameter name only if that enum's text is
						// "OriginalUsername".
						html.Append(HiddenInput("OriginalUsername", User.Username));
					}
					break;
			}

			return html.ToString();
		}

		private static string HiddenInput(object name, object value)
		{
			// Both the name and the value are HTML-encoded, because they sit inside single-quoted
			// attributes.
			return string.Format(HiddenInputTemplate,
				HttpUtility.HtmlEncode(Convert.ToString(name)),
				HttpUtility.HtmlEncode(Convert.ToString(value)));
		}

		/// <summary>
		/// Checks and handles variable functions.
		/// </summary>
		/// <param name="function"></param>
		/// <returns></returns>
		private string HandleVariableFunctions(PortalPageFunctionName function)
		{
			//check to see if we need to skip these names based on project
			var isProjectHasNameShown = Project.IsSubjectNameShown;

			// When the project hides subject names, the name fields render empty even when a user
			// is present.
			if(isProjectHasNameShown == false)
			{
				switch(function)
				{
					case PortalPageFunctionName.FirstName:
					case PortalPageFunctionName.MiddleInitial:
					case PortalPageFunctionName.LastName:
						return "";
				}
			}

			string resultValue = null;

			if(User != null)
			{
				switch(function)
				{
					case PortalPageFunctionName.FirstName:
						resultValue = User.FirstName;
						break;

					case PortalPageFunctionName.MiddleInitial:
						resultValue = User.MiddleInitial;
						break;

					case PortalPageFunctionName.LastName:
						resultValue = User.LastName;
						break;

					case PortalPageFunctionName.EmailAddress:
						resultValue = User.EmailAddress;
						break;

					case PortalPageFunctionName.Username:
						resultValue = User.Username;
						break;

					//blank it out for now we have an entire different form for change password now.
					case PortalPageFunctionName.ConfirmPassword:
					case PortalPageFunctionName.NewPassword:
					case PortalPageFunctionName.Password:
						resultValue = "";
						break;
				}
			}

			// With no user, every field gives null, so Replace falls through to the switch and
			// then to an empty string.
			return resultValue == null ? null : HttpUtility.HtmlEncode(resultValue);
		}
	}
}
