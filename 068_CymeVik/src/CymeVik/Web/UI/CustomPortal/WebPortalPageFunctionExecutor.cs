/*
 * Turns a portal page's template into finished HTML. Page function placeholders are swapped for
 * generated text through Replace. When the page shows subject or encounter variable groups, a
 * client expression script is built from the stored variable values. Asset tags and scripts are
 * then spliced in before the closing head and body tags. GeneratePageHtmlForVariablePanel is the
 * entry point, and the order of its steps matters. The helper, application path and page must be
 * set before functions are replaced. CreateScript must run before the hidden-input, script and
 * head-content properties read ScriptGenerator.
 */
using CymeVik.Web.UI.App_Code;
using CymeVik.Business.Config;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.UsersNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Areas.app.Models.Forms;
using CymeVik.Web.UI.VariablePanel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using NLog;

namespace CymeVik.Web.UI.CustomPortal {
	public class WebPortalPageFunctionExecutor : PortalPageFunctionExecuter {
		/// <summary>
		/// Placeholder {0} is the action URL and {1} the HTTP method; CreateFormTag always passes
		/// "post".
		/// </summary>
		public const string FormTemplate = "<form action='{0}' method='{1}'>";
		/// <summary>
		/// The template does no encoding of its own, so each value is written exactly as passed in;
		/// CreateFormTag HTML-encodes only the username values it adds.
		/// </summary>
		public const string HiddenInputTemplate = "<input name='{0}' value='{1}' type='hidden' />";
		private const string ScriptTemplate = "<script src='{0}' type='text/javascript'></script>";
		private const string LinkTemplate = "<link href='{0}' rel='stylesheet' type='text/css' />";

		/// <summary>
		/// Set only in GeneratePageHtmlForVariablePanel; every asset URL and the client
		/// applicationPath constant are built from it, so the properties below depend on that call
		/// having run.
		/// </summary>
		private string ApplicationPath;
		/// <summary>
		/// Replace uses this helper to render partial views and the validation summary; it is
		/// assigned before page.ReplaceFunctions so those cases have it.
		/// </summary>
		private HtmlHelper<PageModel> _htmlHelper;
		/// <summary>
		/// Only the second constructor sets this; when it has a value, CreateScript loads the
		/// existing encounter instead of preparing a new one for IntervalId.
		/// </summary>
		public int? EncounterId { get; private set; }
		public List<IDescriptiveEntity> EncounterReports { get; set; }
		public EncounterSchedule EncounterSchedule { get; set; }

		public int? IntervalId { get; set; }

		public List<IDescriptiveEntity> ProjectReports { get; set; }

		/// <summary>
		/// Stays null unless CreateScript finds subject or encounter variable groups on the page;
		/// the properties below test it to decide whether variable-panel output is emitted at all.
		/// </summary>
		public ExpressionGenerator ScriptGenerator { get; private set; }

		/// <summary>
		/// Emits two empty placeholder inputs plus one hidden input per dependent variable, with
		/// the value HTML-encoded. For example, group 4, variable 17 with value a&lt;b gives
		/// id='vcid17' VariableGroupId='4' variableId='17' value='a&amp;lt;b'.
		/// </summary>
		public string VariablePanelHiddenInputs {
			get {
				var sb = new StringBuilder();

				if (ScriptGenerator != null) {
					sb.AppendLine(@"<input id='NotCollectedVariableGroupIds' type='hidden' />");
					sb.AppendLine(@"<input id='NotCollectedVariableIds' type='hidden' />");

					foreach (var variable in ScriptGenerator.DependentVariables.Values) {
						var hiddenInput = string.Format(
							"<input type='hidden' id='vcid{1}' isHiddenVariable='true' VariableGroupId='{0}' variableId='{1}' class='VariablePanel' value='{2}' />",
							variable.VariableGroupId,
							variable.VariableId,
							HttpUtility.HtmlEncode(ScriptGenerator.GetVariableValue(variable.VariableId))
							);
						sb.AppendLine(hiddenInput);
					}
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Head assets for authenticated pages without variable groups: the panel stylesheet, the
		/// core and session timer scripts used by the timer code in Script, and the client
		/// application path constant.
		/// </summary>
		public string AdditionalDocumentHeadContent {
			get {
				var sb = new StringBuilder();

				sb.AppendLine(string.Format(LinkTemplate, UrlUtils.Combine(ApplicationPath, "_content/css/VariablePanel.css")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/core.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.app.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.constants.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.SessionTimer.js")));
				sb.AppendLine(string.Format(
@"
	<script>
		stx.constants.applicationPath = '{0}';
	</script>
", ApplicationPath));

				return sb.ToString();
			}
		}

		/// <summary>
		/// Head assets for pages with data entry or variable groups; tags are emitted in the order
		/// the browser must load them, so panel modules come before the core, constants and session
		/// timer scripts.
		/// </summary>
		public string AdditionalDocumentHeadContentForVariablePanel {
			get {
				var sb = new StringBuilder();

				sb.AppendLine(string.Format(LinkTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Content/themes/base/jquery-ui.css")));
				sb.AppendLine(string.Format(LinkTemplate, UrlUtils.Combine(ApplicationPath, "_content/css/VariablePanel.css")));

				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/st.utils.js")));

				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.Dialog.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.PopupDialog.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.Business.Utils.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariableMetaData.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Calculation.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Calculator.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.ContextMenu.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.ControlFunctions.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Controller.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Utils.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.UIAdapters.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.UIAdapters.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.VisualAnalogScale.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Validation.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "_content/js/stx.VariablePanel.Variable.js")));

				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/core.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.constants.js")));
				sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "Areas/app/Scripts/stx/stx.SessionTimer.js")));

				// The project's data entry script is inlined only when the page has no data entry
				// form of its own.
				if (!string.IsNullOrEmpty(Project.DataEntryScript) && !Page.HasDataEntryForm) {
					sb.AppendLine("<script>" + Project.DataEntryScript + "</script>");
				}

				// Script URLs for server-generated expression code are added only when a generator
				// was built for this page.
				if (ScriptGenerator != null) {
					var customerId = Project.CustomerId;
					var projectId = Project.ProjectId;

					sb.AppendLine(string.Format(ScriptTemplate, UrlUtils.Combine(ApplicationPath, "app/VariablePanel/ProjectSubjectExpressionScript?projectIdRaw=" + projectId)));

					// Identities and external group ids are joined with commas for the query
					// string; for example, groups 3 and 5 become "3,5".
					var variableGroupIdentities = StringUtils.GetDelimitedString(ScriptGenerator.VariableGroupIdentities, ",");
					var externalVariableGroupIds = StringUtils.GetDelimitedString(ScriptGenerator.ExternalVariableGroupIds, ",");

					// The interval expression script needs an interval, so it is requested only
					// when an encounter is loaded.
					if (Encounter != null) {
						sb.AppendLine(string.Format(ScriptTemplate,
							UrlUtils.Combine(ApplicationPath, "app/VariablePanel/IntervalExpressionScript?customerIdRaw=" + customerId + "&projectIdRaw=" + projectId + "&intervalIdRaw=" + Encounter.IntervalId)));
					}

					string variableGroupScriptUrl = string.Format("app/VariablePanel/VariableGroupScript?projectIdRaw={0}&variableGroupIdentities={1}&externalVariableGroupIds={2}",
						projectId,  variableGroupIdentities,  externalVariableGroupIds
					);
					variableGroupScriptUrl = UrlUtils.Combine(ApplicationPath, variableGroupScriptUrl);
					sb.AppendLine(string.Format(ScriptTemplate, variableGroupScriptUrl));
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Builds one inline script block. Pages requiring authentication get the session timer
		/// setup; pages with a generator get its script followed by the pageLoad sequence.
		/// </summary>
		public string Script {
			get {
				var sb = new StringBuilder("<script>");

				if (Page.EffectiveAuthentication == PortalPageAuthentication.Required) {
					// Converts the configured minutes to seconds, e.g. 20 minutes gives 1200; any
					// fractional part is dropped by the int cast before multiplying.
					int timeoutSeconds = (int)ApplicationContext.CymeVikDbSettings.TimeoutMinutes * 60;
					// The timeout page key is looked up per portal and then turned into a URL for
					// the client to redirect to.
					var timeoutPageKeyName = Locator.ServiceLocator<IPortalPageServices>.Instance.GetSessionTimeoutPath(Portal.PortalId);
					var timeoutPage = CreateUrl(timeoutPageKeyName);

					// This is a format string: doubled braces become literal JavaScript braces,
					// {0} is the server's maximum timeout, {1} is the timeout page, and '{{0}}'
					// comes out as the literal '{0}'. The client caps a timeoutSeconds query value
					// at the maximum: with a maximum of 1200, 300 stays 300, 5000 becomes 1200,
					// and a missing value gives 1200. An existing window.onload handler is chained
					// rather than overwritten.
					var timerScriptTemplate = @"
function getParameterByName(name) {{
  name = name.replace(/[\[]/, '\\\[').replace(/[\]]/, '\\\]');
  var regexS = '[\\?&]' + name + '=([^&#]*)';
  var regex = new RegExp(regexS);
  var results = regex.exec(window.location.search);
  if(results == null)
    return '';
  else
    return decodeURIComponent(results[1].replace(/\+/g, ' '));
}}

var timer;
function cymeVikOnLoad() {{
	var timeoutSeconds = getParameterByName('timeoutSeconds');
	if (timeoutSeconds == '' || timeoutSeconds > {0}) {{
		timeoutSeconds = {0};
	}}
	var timeoutPage = '{1}';
	var updateSessionTimeUrl = 'page?portalAction=UpdateSessionTime';
	var timer = stx.CymeVikSessionTimer(
		timeoutPage,
		updateSessionTimeUrl,
		timeoutSeconds,
		'{{0}}');
	timer.start();
}}
if(window.attachEvent) {{
    window.attachEvent('onload', cymeVikOnLoad);
}} else {{
    if(window.onload) {{
        var curronload = window.onload;
        var newonload = function() {{
            curronload();
            cymeVikOnLoad();
        }};
        window.onload = newonload;
    }} else {{
        window.onload = cymeVikOnLoad;
    }}
}}		
";
					var timerScript = string.Format(timerScriptTemplate, timeoutSeconds, timeoutPage);
					sb.AppendLine(timerScript);
				}

				if (ScriptGenerator != null) {

					// The generator's script runs first. pageLoad handlers then fire once with
					// elements as rendered and again after every disabled div, span, input,
					// select, textarea and row is re-enabled.
					sb.AppendLine(ScriptGenerator.Script);
					sb.AppendLine(@"$(document).trigger('pageLoad');");
					sb.AppendLine(@"$('div[disabled],SPAN[disabled],INPUT[disabled],SELECT[disabled],TEXTAREA[disabled],tr[disabled]').attr('disabled', false);");
					sb.AppendLine(@"$(document).trigger('pageLoad');");
				
				}
				
				// The block is closed even when neither part was emitted, which leaves an empty
				// script element.
				sb.AppendLine("</script>");

				return sb.ToString();
			}
		}

		/// <summary>
		/// IntervalId and EncounterId stay null here, so a page with encounter variable groups
		/// needs the other constructor; CreateScript reads IntervalId.Value when there is no
		/// encounter id.
		/// </summary>
		public WebPortalPageFunctionExecutor(Portal portal, PortalPage page, string applicationPath)
				: base(portal, page, applicationPath) {

		}

		public WebPortalPageFunctionExecutor(Portal portal, PortalPage page, string applicationPath, int? intervalId, int? encounterId)
				: base(portal, page, applicationPath) {

			IntervalId = intervalId;
			EncounterId = encounterId;
		}

		/// <summary>
		/// Assigns the helper, path and page, replaces function placeholders through this executor,
		/// and builds the expression script. It then picks one injection: full variable-panel
		/// assets for data entry or variable-group pages, lighter assets for other authenticated
		/// pages, and none otherwise.
		/// </summary>
		public string GeneratePageHtmlForVariablePanel(HtmlHelper<PageModel> htmlHelper, string applicationPath, PortalPage page, bool addAdditionalScript = true) {
			_htmlHelper = htmlHelper;
			ApplicationPath = applicationPath;
			Page = page;

			// This executor is passed in, so each placeholder's text comes from the Replace
			// override below.
			page.ReplaceFunctions(this);

			CreateScript();

			// The consolidated template is read only after replacement, so it already contains the
			// substituted function output.
			var result = page.ConsolidatedTemplate;

			if (page.HasDataEntryForm || page.HasSubjectVariableGroups || page.HasEncounterVariableGroups) {
				// String.Replace inserts before every "</head>" occurrence; a template without one
				// receives no head assets.
				result = result.Replace("</head>", AdditionalDocumentHeadContentForVariablePanel + "</head>");
				// In this format string, {0} is the application path and {1} the current culture's
				// short date pattern. The submit handler re-enables disabled named fields, because
				// browsers leave disabled fields out of a form post.
				string additionalScriptTemplate = @"
	<style>
		#VariableToolsMenu {{
			display: none !important;
		}}
	</style>
	<script>
		var Sys = {{ }};
//		Sys.Browser = {{ }};
		Sys.CultureInfo = {{ }};
		Sys.CultureInfo.CurrentCulture = {{ }};
		Sys.CultureInfo.CurrentCulture.dateTimeFormat = {{ }};
		Sys.CultureInfo.CurrentCulture.dateTimeFormat.ShortDatePattern = '{1}';
//		stx.app.culture.dateTimeFormat.shortDatePattern = '{1}';

		stx.Constants = {{ }};
		stx.Constants.ApplicationPath = '{0}';
		stx.constants.applicationPath = '{0}';

		var timer;
		$(function() {{
			$(document).trigger('pageLoad');

			$('form').submit(function () {{
				$(':disabled[name]', this).each(function () {{
					$(this).attr('disabled', false);
				}});
			}});
		}});
	</script>
";

				var additionalScript = "";
				// Passing false omits only this style and script block; the head assets, hidden
				// inputs and Script are still inserted.
				if (addAdditionalScript) {
					additionalScript = String.Format(
						additionalScriptTemplate,
						ApplicationPath,
						Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
				}

				// The hidden inputs come before Script, so the variable inputs exist in the markup
				// ahead of the script that follows them.
				result = result.Replace("</body>", VariablePanelHiddenInputs + Script + additionalScript + "</body>");
			}
			else if (page.EffectiveAuthentication == PortalPageAuthentication.Required) {
				// This branch serves pages without data entry forms or variable groups, so only
				// the lighter head content is added.
				result = result.Replace("</head>", AdditionalDocumentHeadContent + "</head>");
				string additionalScriptTemplate =
@"
	<style>
		#VariableToolsMenu {{
			display: none !important;
		}}
	</style>
	<script>
		var Sys = {{ }};
//		Sys.Browser = {{ }};
		Sys.CultureInfo = {{ }};
		Sys.CultureInfo.CurrentCulture = {{ }};
		Sys.CultureInfo.CurrentCulture.dateTimeFormat = {{ }};
		Sys.CultureInfo.CurrentCulture.dateTimeFormat.ShortDatePattern = '{1}';
//		stx.app.culture.dateTimeFormat.shortDatePattern = '{1}';

		stx.Constants = {{ }};
		stx.Constants.ApplicationPath = '{0}';
		stx.constants.applicationPath = '{0}';

		var timer;
		$(function() {{
			$(document).trigger('pageLoad');

			$('form').submit(function () {{
				$(':disabled[name]', this).each(function () {{
					$(this).attr('disabled', false);
				}});
			}});
		}});
	</script>
";

				var additionalScript = "";
				if (addAdditionalScript) {
					additionalScript = String.Format(
						additionalScriptTemplate,
						ApplicationPath,
						Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
				}

				// No variable hidden inputs are added here, unlike the branch above.
				result = result.Replace("</body>", Script + additionalScript + "</body>");
			}

			return result;
		}

		/// <summary>
		/// Resolution order: base executor first, then user and name functions, then this switch. A
		/// function name matched by none of these becomes an empty string, which removes the
		/// placeholder.
		/// </summary>
		public override string Replace(PortalPageFunction function) {
			var result = base.Replace(function);

			if (result != null) {
				return result;
			}

			var services = Locator.ServiceLocator<IPortalPageServices>.Instance;

			// A null result means the name is not a user field, or no user is loaded, so the name
			// falls through to the switch.
			result = HandleVariableFunctions(function.Definition.Name);

			if (result != null) {
				return result;
			}

			switch (function.Definition.Name) {
				case PortalPageFunctionName.Form:
					return CreateFormTag(function);

				case PortalPageFunctionName.BrowserCssClass:
					return BrowserUtils.GetBrowserCssClass();

				case PortalPageFunctionName.EncounterActions:
					// Each partial view is rendered to a string through the current helper and its
					// view context.
					return _htmlHelper.Partial("_EncounterActions", GetEncounterActionModel(function, services)).ToString();

				case PortalPageFunctionName.Reports:
					return _htmlHelper.Partial("_Reports", GetReportsModel(function, services, EncounterReports)).ToString();

				case PortalPageFunctionName.EncounterSchedule:
					return _htmlHelper.Partial("_EncounterSchedule", GetEncounterScheduleModel(function, services)).ToString();

				case PortalPageFunctionName.EncounterScheduleJson:
					// Writes the encounter schedule as JSON text straight into the page.
					return PortalJsonCreator.Serialize(EncounterSchedule);

				case PortalPageFunctionName.EncounterScheduleFollowup:
					return _htmlHelper.Partial("_EncounterSchedule", GetNonFixedEncounterModel(function, services)).ToString();

				case PortalPageFunctionName.SubjectScheduleLink:
					// Builds a link to the subject schedule page. Subject and encounter ids travel
					// in the query string, in the dictionary's enumeration order.
					var subjectSchedulePath = services.GetPath(Page.PortalId, function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath].Value);

					var data = CollectionUtils.ObjectToDictionary(
							new {
								SubjectId = Subject.SubjectId,
								IntervalId = Encounter.IntervalId,
								EncounterId = Encounter.EncounterId,
								AllowContinuation = true,
								CheckIfInDueRange = Encounter.IsInDueRange
							});

					// When parameter encryption is on, the dictionary values are replaced in place
					// before the query string is built.
					if (ApplicationContext.CymeVikSettings.EncryptParameters) {
						EncryptionUtils.EncryptDictionaryModelValues(data);
					}

					String queryString = "";
					foreach (KeyValuePair<string, object> pair in data) {
						// An ampersand goes before every pair except the first; values are
						// formatted with ToString and not URL-encoded. For example:
						// SubjectId=12&IntervalId=3&EncounterId=40&AllowContinuation=True&CheckIfInDueRange=False.
						if (queryString.Length > 0) queryString += "&";
						queryString += String.Format("{0}={1}", (object)pair.Key, (object)pair.Value);
					}

					return CreateUrl(
							ApplicationPath,
							Portal,
							subjectSchedulePath,
							PortalMatchMethod,
							queryString,
							false);

				case PortalPageFunctionName.EncounterLinkJson:
					var targetPath10 = services.GetPath(Page.PortalId, function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath].Value);

					// Renders the encounter's interval variable groups as the _VariableGroups
					// partial, with the encounter flag set to true.
					return _htmlHelper.Partial("_VariableGroups", GetVariableGroupListModel(EncounterId, true, targetPath10, Encounter.IntervalVariableGroups)).ToString();

				case PortalPageFunctionName.ValidationSummary:
					var validationSummary = _htmlHelper.ValidationSummary();
					// The null guard yields an empty string instead of a null placeholder value.
					if (validationSummary == null) {
						return "";
					}
					return validationSummary.ToString();

				case PortalPageFunctionName.FormEnd:
					return "</form>";

				case PortalPageFunctionName.Url:
					// Rebuilds the current request URL as an external URL, with empty values for
					// both extra arguments.
					return UrlUtils.CreateExternalUrl(_htmlHelper.ViewContext.RequestContext.HttpContext.Request.Url, "", "");

				case PortalPageFunctionName.ProjectReports:
					return _htmlHelper.Partial("_Reports", GetReportsModel(function, services, ProjectReports)).ToString();

				case PortalPageFunctionName.ProjectVariableGroups:
					var targetPath60 = services.GetPath(Page.PortalId, function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath].Value);

					// Project groups use the same partial with the encounter flag false, but
					// EncounterId is still passed through.
					return _htmlHelper.Partial("_VariableGroups", GetVariableGroupListModel(EncounterId, false, targetPath60, ProjectVariableGroups)).ToString();

				case PortalPageFunctionName.ProjectVariableGroupsJson:
					return PortalJsonCreator.Serialize(User, Subject, ProjectVariableGroups, ProjectReports);

				case PortalPageFunctionName.HiddenInput:
					var targetVariableName = function.ParameterDictionary[PortalPageFunctionParameterName.FieldName].Value;
					var defaultValue = function.ParameterDictionary[PortalPageFunctionParameterName.DefaultValue].Value;

					// The input is named after the function itself and carries "field:default";
					// for example, FieldName Age with DefaultValue 0 gives value='Age:0'.
					return string.Format(HiddenInputTemplate, PortalPageFunctionName.HiddenInput, targetVariableName + ":" + defaultValue);
			}
			return "";
		}

		/// <summary>
		/// Seeds the generator with the subject's system variables so expressions can reference
		/// them. Enrollment values are added only when the subject is enrolled, and dates are
		/// stored as ToString text in the current culture.
		/// </summary>
		private void AddSystemVariables() {
			ScriptGenerator.AddVariableValue(SystemVariableEnum.ReferenceId.SystemVariableId, Subject.ReferenceId);
			ScriptGenerator.AddVariableValue(SystemVariableEnum.FirstName.SystemVariableId, Subject.FirstName);
			ScriptGenerator.AddVariableValue(SystemVariableEnum.MiddleInitial.SystemVariableId, Subject.MiddleInitial);
			ScriptGenerator.AddVariableValue(SystemVariableEnum.LastName.SystemVariableId, Subject.LastName);
			if (Subject.Enrollment != null) {
				ScriptGenerator.AddVariableValue(SystemVariableEnum.ProjectSpecificId.SystemVariableId, Subject.Enrollment.ProjectSubject.ProjectSpecificId);
				ScriptGenerator.AddVariableValue(SystemVariableEnum.TreatmentCode.SystemVariableId, Subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode);
				ScriptGenerator.AddVariableValue(SystemVariableEnum.ScreeningDate.SystemVariableId, Subject.Enrollment.ProjectSubject.ScreeningDate.ToString());
				ScriptGenerator.AddVariableValue(SystemVariableEnum.EnrollmentDate.SystemVariableId, Subject.Enrollment.ProjectSubject.EnrollmentDate.ToString());
				ScriptGenerator.AddVariableValue(SystemVariableEnum.SiteName.SystemVariableId, Subject.Enrollment.ProjectSubject.SiteName);
			}
		}

		/// <summary>
		/// Opens a form that posts back to the current page's URL, with a hidden portal action. It
		/// then adds fields that depend on that action, plus any configured confirmation,
		/// credentials or failure page paths.
		/// </summary>
		private string CreateFormTag(PortalPageFunction function) {
			var actionParameter = function.ParameterDictionary[PortalPageFunctionParameterName.PortalAction];
			PortalAction action = actionParameter.GetValue<PortalAction>();

			var sb = new StringBuilder();

			sb.AppendFormat(FormTemplate, CreateUrl(Page.Path), "post");
			sb.AppendFormat(HiddenInputTemplate, PortalPageFunctionParameterName.PortalAction, action);
			if (action == PortalAction.Signup) {
				sb.AppendFormat(HiddenInputTemplate, PortalPageFunctionParameterName.Username, HttpUtility.HtmlEncode(User.Username));
			}

			if (action == PortalAction.Update || action == PortalAction.CreateAndUpdate) {
				// The user id is sent encrypted as a model parameter and is never sent as the raw
				// id.
				sb.AppendFormat(HiddenInputTemplate, "UserId", EncryptionUtils.EncryptModelParameter("UserId", User.UserId, null));
			}

			var confirmationPageParameter = function.ParameterDictionary[PortalPageFunctionParameterName.ConfirmationPage];
			var userNameAndPasswordPageParameter = function.ParameterDictionary[PortalPageFunctionParameterName.UserNameAndPasswordPage];
			var failurePageParameter = function.ParameterDictionary[PortalPageFunctionParameterName.FailurePage];

			// Page parameters with an empty value are left out, so the posted form carries only
			// the configured pages.
			if(!string.IsNullOrEmpty(confirmationPageParameter.Value)) {
				sb.AppendFormat(HiddenInputTemplate, PortalPageFunctionParameterName.ConfirmationPage, confirmationPageParameter.Value);
			}

			if(!string.IsNullOrEmpty(userNameAndPasswordPageParameter.Value)) {
				sb.AppendFormat(HiddenInputTemplate, PortalPageFunctionParameterName.UserNameAndPasswordPage, userNameAndPasswordPageParameter.Value);
			}

			if(!string.IsNullOrEmpty(failurePageParameter.Value)) {
				sb.AppendFormat(HiddenInputTemplate, PortalPageFunctionParameterName.FailurePage, failurePageParameter.Value);
			}

			if (action == PortalAction.Signup) {
				sb.AppendFormat(HiddenInputTemplate, "LastUpdateDate", User.LastUpdateDate);
			}
			else if (action == PortalAction.Register && User != null) {
				sb.AppendFormat(HiddenInputTemplate, "OriginalUsername", HttpUtility.HtmlEncode(User.Username));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns early, leaving ScriptGenerator untouched, when the page has neither subject nor
		/// encounter variable groups. Otherwise it adds subject data, then encounter data, then
		/// system variables, and calls Generate only after every input has been added.
		/// </summary>
		private void CreateScript() {
			if (!Page.HasEncounterVariableGroups && !Page.HasSubjectVariableGroups) {
				return;
			}

			var service = Locator.ServiceLocator<IVariableValueProcessingService>.Instance;

			ScriptGenerator = new ExpressionGenerator();

			if (Page.HasSubjectVariableGroups) {
				var adapter1 = service.GetForSubject(Project.CustomerId, Project.ProjectId, Subject.SubjectId);
				// Every subject variable group is shown, so all of their ids are passed as display
				// groups.
				var displayVariableGroupIds = adapter1.GetVariableGroups().Select(v => v.VariableGroupId);
				ScriptGenerator.AddExpressions(GetExpressions(adapter1, displayVariableGroupIds));
				ScriptGenerator.AddVariableValues(adapter1.GetVariableValues());
				ScriptGenerator.AddVariableGroupIdentities(adapter1.GetVariableGroups());
			}

			if (Page.HasEncounterVariableGroups) {
				DataEntryDataSetAdapter adapter2;

				// With an encounter id the stored encounter is loaded; otherwise a new encounter
				// is prepared for the subject and IntervalId, which must then have a value.
				if (EncounterId != null) {
					adapter2 = service.GetForExistingEncounter(null, Project.CustomerId, EncounterId.Value);
				}
				else {
					adapter2 = service.GetForNewEncounter(Project.CustomerId, Project.ProjectId, Subject.SubjectId,
							IntervalId.Value);
				}

				// Only the interval's own groups are displayed, while GetExpressions still sees
				// all of the adapter's groups.
				var displayVariableGroupIds = Encounter.IntervalVariableGroups.Select(v => v.VariableGroupId);
				ScriptGenerator.AddExpressions(GetExpressions(adapter2, displayVariableGroupIds));
				ScriptGenerator.AddVariableValues(adapter2.GetVariableValues());
				ScriptGenerator.AddVariableGroupIdentities(adapter2.GetVariableGroups());
			}

			AddSystemVariables();
			ScriptGenerator.Generate();
		}

		/// <summary>
		/// Builds the encounter actions model from the target path and the intervals for which new
		/// non-fixed encounters can be created.
		/// </summary>
		private EncounterActionModel GetEncounterActionModel(PortalPageFunction function, IPortalPageServices services) {
			var parameter = function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath];
			var targetPath = services.GetPath(Page.PortalId, parameter.Value);

			var model = new EncounterActionModel(
				Portal,
				targetPath,
				PortalMatchMethod,
				EncounterSchedule.IntervalEncounterCollection.CreatableNonFixedIntervals
			);

			return model;
		}

		/// <summary>
		/// Chooses due or current encounters by the IsDueScheduleFollowup flag, which defaults to
		/// false. Tail is applied with the optional skip count before sorting by seconds from
		/// baseline, so any trimming follows the original order rather than the baseline order.
		/// </summary>
		private EncounterScheduleModel GetEncounterScheduleModel(PortalPageFunction function, IPortalPageServices services) {
			var isDueScheduleFollowup = function.ParameterDictionary[PortalPageFunctionParameterName.IsDueScheduleFollowup].GetValue<bool>(false);
			var parameter = function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath];
			var targetPath = services.GetPath(Page.PortalId, parameter.Value);
			var intervalEncounters = isDueScheduleFollowup ? EncounterSchedule.DueEncounters : EncounterSchedule.CurrentEncounters;
			var skipCount = function.ParameterDictionary[PortalPageFunctionParameterName.SkipCount].GetValue<int?>(null);

			intervalEncounters = intervalEncounters.Tail(skipCount).ToList();
			intervalEncounters = intervalEncounters.OrderBy(v => v.SecondsFromBaseline).ToList();

			var model = new EncounterScheduleModel(Portal, targetPath, PortalMatchMethod, EncounterSchedule, intervalEncounters);

			return model;
		}

		/// <summary>
		/// The selector is given every variable group and every adapter expression, but the context
		/// is requested only for the displayed groups. The Where filter is lazy and is evaluated
		/// when GetContext enumerates it.
		/// </summary>
		private static IEnumerable<VariableAssignmentExpression> GetExpressions(
				DataEntryDataSetAdapter adapter,
				IEnumerable<int> displayVariableGroupIds
		) {
			var subjectVariableGroupSummaries = adapter.GetVariableGroups();

			var variableGroupSummaries = subjectVariableGroupSummaries
					.Where(v => displayVariableGroupIds.Contains(v.VariableGroupId));
			var selector = new ExecutionExpressionSelector(subjectVariableGroupSummaries);

			foreach (var expressionEntry in adapter.Expressions) {
				selector.AddExpression(expressionEntry.Key, expressionEntry.Value);
			}

			var context = selector.GetContext(variableGroupSummaries);
			var assignments = context.Expressions;

			return assignments;
		}

		private EncounterScheduleModel GetNonFixedEncounterModel(PortalPageFunction function, IPortalPageServices services) {
			var parameter = function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath];
			var targetPath = services.GetPath(Page.PortalId, parameter.Value);

			// Keeps intervals that are neither fixed nor part of the follow-up schedule, then
			// applies the optional skip count through Tail in list order.
			var intervalEncounters = EncounterSchedule.IntervalEncounterCollection.IntervalEncounterList
					.Where(v => !v.IsIntervalFixed && !v.IncludeInFollowupSchedule)
					.ToList();

			var skipCount = function.ParameterDictionary[PortalPageFunctionParameterName.SkipCount].GetValue<int?>(null);
			intervalEncounters = intervalEncounters.Tail(skipCount).ToList();
			var model = new EncounterScheduleModel(Portal, targetPath, PortalMatchMethod, EncounterSchedule, intervalEncounters);

			return model;

		}

		/// <summary>
		/// The reports model carries the current interval and encounter ids, so the report links it
		/// builds can refer to them.
		/// </summary>
		private ReportsModel GetReportsModel(PortalPageFunction function, IPortalPageServices services, List<IDescriptiveEntity> reports) {
			var parameter = function.ParameterDictionary[PortalPageFunctionParameterName.TargetPath];
			var targetPath = services.GetPath(Page.PortalId, parameter.Value);

			var model = new ReportsModel(Portal, targetPath, PortalMatchMethod, IntervalId, EncounterId, reports);

			return model;
		}

		private VariableGroupListModel GetVariableGroupListModel(int? encounterId, bool isEncounterVariableGroup, string targetPath, IEnumerable<SubjectVariableGroupSummary> variableGroups) {
			return new VariableGroupListModel(encounterId, isEncounterVariableGroup, Portal, targetPath, PortalMatchMethod, variableGroups);
		}

		/// <summary>
		/// When the project hides subject names, the three name functions return an empty string
		/// even if no user is loaded. Other user fields are returned HTML-encoded; the username
		/// label, text box and availability functions give an empty string.
		/// </summary>
		private string HandleVariableFunctions(PortalPageFunctionName function) {
			if (!Project.IsSubjectNameShown && (
					function == PortalPageFunctionName.FirstName ||
					function == PortalPageFunctionName.MiddleInitial ||
					function == PortalPageFunctionName.LastName))
				return "";

			string s = null;
			if (User != null) {
				switch (function) {
					case PortalPageFunctionName.Username: s = User.Username; break;
					case PortalPageFunctionName.FirstName: s = User.FirstName; break;
					case PortalPageFunctionName.MiddleInitial: s = User.MiddleInitial; break;
					case PortalPageFunctionName.LastName: s = User.LastName; break;
					case PortalPageFunctionName.EmailAddress: s = User.EmailAddress; break;
					case PortalPageFunctionName.UsernameLabel: 
					case PortalPageFunctionName.UsernameTextBox:
					case PortalPageFunctionName.UsernameAvailability:
						s = ""; break;
				}
			}
			// HttpUtility.HtmlEncode returns null for null input, so names that are not handled
			// here, or a missing user, reach Replace as null.
			return HttpUtility.HtmlEncode(s);
		}
	}
}
