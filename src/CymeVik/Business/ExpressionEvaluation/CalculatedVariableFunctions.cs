/*
 * Reads five script files (four JavaScript, one VBScript) from the application's _content\js
 * folder and exposes their text as read-only strings through a shared instance. The instance is
 * created on the first read of Instance and then reused, and its constructor reads every file at
 * once, so that first access does all the disk work. The root folder is
 * FileUtils.ApplicationPhysicalPath when it is set; otherwise it is the ASP.NET hosting
 * environment's physical path.
 */
using System.IO;
using System.Web.Hosting;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ExpressionEvaluation
{
	public sealed class CalculatedVariableFunctions
	{
		#region Private Members

		private readonly string _vbScriptFunctions;
		private readonly string _javaScriptFunctions;
		private readonly string _dependencyFunctionStubs;
		private readonly string _subjectReportFunctionStubs;
		private readonly string _variablePanelFunctionStubs;
		/// <summary>
		/// Shared instance; it stays null until Instance is first read.
		/// </summary>
		private static CalculatedVariableFunctions _instance;

		#endregion Private Members

		#region Public Properties

		public static CalculatedVariableFunctions Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CalculatedVariableFunctions();
				}
				return _instance;
			}
		}

		public string VbScriptFunctions
		{
			get { return _vbScriptFunctions; }
		}

		public string JavaScriptFunctions
		{
			get { return _javaScriptFunctions; }
		}

		public string DependencyFunctionStubs
		{
			get { return _dependencyFunctionStubs; }
		}

		public string SubjectReportFunctionStubs
		{
			get { return _subjectReportFunctionStubs; }
		}

		public string VariablePanelFunctionStubs
		{
			get { return _variablePanelFunctionStubs; }
		}

		#endregion Public Properties

		#region Constructor(s)

		private CalculatedVariableFunctions()
		{
			// The ?? falls back to the hosting path only when the FileUtils value is null, not
			// when it is empty.
			string rootPhysicalDirectory = FileUtils.ApplicationPhysicalPath ?? HostingEnvironment.ApplicationPhysicalPath;
			// The trailing backslash is needed because the file names below are joined with plain
			// string concatenation, not Path.Combine.
			string rootPath = Path.Combine(rootPhysicalDirectory, @"_content\js\");

			_javaScriptFunctions = FileUtils.GetFileText(rootPath + "stx.Business.Utils.js");
			_dependencyFunctionStubs = FileUtils.GetFileText(rootPath + "ScriptEvaluator.Dependency.Stubs.js");
			_subjectReportFunctionStubs = FileUtils.GetFileText(rootPath + "ScriptEvaluator.SubjectReport.Stubs.js");
			_variablePanelFunctionStubs = FileUtils.GetFileText(rootPath + "ScriptEvaluator.VariablePanel.Stubs.js");
			// The VBScript file is read last, but its text is stored in the field exposed as
			// VbScriptFunctions.
			_vbScriptFunctions = FileUtils.GetFileText(rootPath + "stx.Business.Utils.vb");
		}

		#endregion Constructor(s)
	}
}
