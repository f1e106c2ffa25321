/*
 * Holds a portal form-action enum and HTML/JavaScript snippets kept as composite format strings,
 * so literal braces in the script and style text are doubled and only the numbered placeholders
 * are substituted when formatted.
 */
namespace CymeVik.Web.UI.CustomPortal
{
    public enum CustomPortalFormActionType
    {
        None,
        Navigate,
        Save,
        Submit
    }

    public static class WebPortalPageFunctionExecutorConstants
    {
        /// <summary>
        /// {0} is the variable group id, {1} the variable id, used for both the element id suffix
        /// and variableId, and {2} the value.
        /// </summary>
        public const string ExternalVariableValueHidden = "<input type='hidden' id='vcid{1}' isHiddenVariable='true' VariableGroupId='{0}' variableId='{1}' class='VariablePanel' value='{2}' />";
        public const string InputIdNotCollectedVariableGroupIdsHidden = "<input id='NotCollectedVariableGroupIds' type='hidden' />";
        public const string InputIdNotCollectedVariableIdsHidden = "<input id='NotCollectedVariableIds' type='hidden' />";

        /// <summary>
        /// {0} caps the session timeout in seconds and {1} is the timeout page; a timeoutSeconds
        /// query parameter replaces the cap only when present and not larger, '{{0}}' survives one
        /// format pass as a literal {0}, and any existing window.onload handler runs first.
        /// </summary>
        public const string TimerScript =
@"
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
        /// <summary>
        /// {0} is the application path and {1} the short date pattern; on submit, disabled named
        /// fields are re-enabled so the browser posts their values.
        /// </summary>
        public const string VariablePanelAdditionalScript = @"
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
    }
}
