/*
 * Builds the JavaScript sent to the variable panel for a project's subject functions, an
 * interval's functions or a set of variable groups. Each method fetches its source from a manager.
 * Unless rawScript is true, it then wraps that source in ScriptTemplate with a label for the
 * dependency type.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.VariablePanel
{
	public class ScriptConsolidator
	{
		#region Fields

		/// <summary>
		/// Doubled braces escape literal braces for string.Format, {0} is the label and {1} the
		/// script body. The tail adjusts the ASP.NET AJAX Sys.Browser fields for WebKit and tells
		/// Sys that the script has loaded.
		/// </summary>
		private const string ScriptTemplate = @"
////////////////////////////////////////////////////////////////////
// Variable Group Dependency Type: {0}
////////////////////////////////////////////////////////////////////

{1} 

// This is a hack to fix some bugs associated with Safari 3 and newer because 
// the newer version use WebKit that does not have the same bugs that Safari 2 
// had.
// http://forums.asp.net/p/1252014/2392110.aspx
if (typeof(Sys) != 'undefined') {{
	Sys.Browser.WebKit = {{}}; //Safari 3 is considered WebKit
	if( navigator.userAgent.indexOf( 'WebKit/' ) > -1 )
	{{
	  Sys.Browser.agent = Sys.Browser.WebKit;
	  Sys.Browser.version = parseFloat( navigator.userAgent.match(/WebKit\/(\d+(\.\d+)?)/)[1]);
	  Sys.Browser.name = 'WebKit';
	}}
}}
if(typeof(Sys)!=='undefined')Sys.Application.notifyScriptLoaded();";

		#endregion Fields

		#region Methods

		public string GetProjectExpressionScript(int customerId, int projectId, bool rawScript = false)
		{
			// Project functions arrive as one string and are used as they are.
			var scripts = ProjectManager.GetProjectSubjectUserDefinedFunctions(customerId, projectId);
			if(rawScript)
			{
				return scripts;
			}
			return string.Format(ScriptTemplate, "ProjectSubjectExpression", scripts);
		}

		public string GetIntervalExpressionScript(int customerId, int intervalId, bool rawScript = false)
		{
			var expressions = IntervalManager.GetIntervalUserDefinedFunctions(customerId, intervalId);
			var scripts = BuildScript(expressions);
			if(rawScript)
			{
				return scripts;
			}
			return string.Format(ScriptTemplate, "IntervalExpression", scripts);
		}

		public string GetVariableGroupScript(string variableGroupIdentities, string externalVariableGroupIds, bool rawScript = false)
		{
			var groups = VariableGroupManager.GetVariableGroups(variableGroupIdentities, externalVariableGroupIds);
			// The Adjudication, Quantities and Remarks system groups are added after the requested
			// groups on every call.
			groups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Adjudication));
			groups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Quantities));
			groups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Remarks));

			var metaDataBuilder = new VariableMetaDataJavaScriptBuilder();
			string groupScript = metaDataBuilder.GetJavaScript(groups);
			if(rawScript)
			{
				return groupScript;
			}
			return string.Format(ScriptTemplate, "Variable Groups", groupScript);
		}

		/// <summary>
		/// Each expression's Value goes on its own line in enumeration order, and an empty sequence
		/// gives an empty string.
		/// </summary>
		private static string BuildScript(IEnumerable<NameValue> expressions)
		{
			var sb = new StringBuilder();
			foreach(var expression in expressions)
			{
				sb.AppendLine(expression.Value);
			}
			return sb.ToString();
		}

		#endregion Methods
	}
}
