/*
 * Holds a JavaScript template for the portal page form. On page load it reads timeoutSeconds from
 * the query string and caps it at a maximum, then starts a session timer. It keeps any existing
 * window.onload handler running first.
 */
using System.Web;

namespace CymeVik.Web.UI.CustomPortal {
    /// <summary>
    /// TimerScript is a composite format string: {0} is both the cap and the fallback timeout in
    /// seconds, and {1} is the timeout page. Doubled braces come out single after formatting, so
    /// '{{0}}' survives as the literal text {0}.
    /// </summary>
    public static class WebPortalPageFunctionExecutorConstants {

        /// <summary>
        /// PageForm workspace specific function for setting up the session timeout as part
        /// of the page loading process.
        /// </summary>
        public const string TimerScript = @"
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
    }
}
