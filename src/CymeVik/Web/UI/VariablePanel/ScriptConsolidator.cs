/*
 * Produces a script for one of three sources: a project's subject user-defined functions, an
 * interval's user-defined functions, or the metadata and functions of a set of variable groups.
 * Each method fetches its body through a manager class. It returns that body unchanged when
 * rawScript is true. Otherwise it wraps the body in ScriptTemplate under a label naming the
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
		/// <summary>
		/// {0} is the label and {1} the body; after the body, when the ASP.NET AJAX Sys object
		/// exists, the template adjusts its WebKit browser detection and then calls
		/// Sys.Application.notifyScriptLoaded.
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

		public string GetProjectExpressionScript(int customerId, int projectId, bool rawScript = false)
		{
			var userDefinedFunctions = ProjectManager.GetProjectSubjectUserDefinedFunctions(customerId, projectId);
			if(rawScript)
			{
				return userDefinedFunctions;
			}
			return string.Format(ScriptTemplate, "ProjectSubjectExpression", userDefinedFunctions);
		}

		public string GetIntervalExpressionScript(int customerId, int intervalId, bool rawScript = false)
		{
			var userDefinedFunctions = BuildScript(IntervalManager.GetIntervalUserDefinedFunctions(customerId, intervalId));
			if(rawScript)
			{
				return userDefinedFunctions;
			}
			return string.Format(ScriptTemplate, "IntervalExpression", userDefinedFunctions);
		}

		public string GetVariableGroupScript(IList<int> variableGroupIdentities, IList<int> externalVariableGroupIds, bool rawScript = false)
		{
			var variableGroups = VariableGroupManager.GetVariableGroups(variableGroupIdentities, externalVariableGroupIds);
			// The three system groups are appended after the requested ones, so they come last in
			// the generated variableGroups array and their functions follow all others.
			variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.SubjectVariables));
			variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.ProjectSubjectVariables));
			variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.EncounterVariables));

			var generator = new VariableMetaDataJavaScriptBuilder();

			var userDefinedFunctions = generator.GetJavaScript(variableGroups);

			if(rawScript)
			{
				return userDefinedFunctions;
			}

			return string.Format(ScriptTemplate, "Variable Groups", userDefinedFunctions);
		}

		private static string BuildScript(IEnumerable<NameValue> expressions)
		{
			StringBuilder sb = new StringBuilder();
			foreach (var expr in expressions)
			{
				// The cast throws if a Value is not a string; a null Value adds an empty line.
				sb.AppendLine((string)expr.Value);
			}
			return sb.ToString();
		}
	}
}
