using System.Threading;

namespace CymeVik.Common.Scripting.Engines
{
	/// <summary>
	/// Picks the JavaScript engine that expressions and report templates run in: the V8 engine, with
	/// the default time limit, or with none in async mode, where a script may run as long as it needs.
	/// </summary>
	public static class ScriptingEngineChooser
	{
		public const int DefaultTimeoutMillis = 5000;

		public static IJavaScriptEngine GetJavaScriptEngine(bool asyncMode)
		{
			return new V8ScriptingEngine(asyncMode ? Timeout.Infinite : DefaultTimeoutMillis);
		}
	}
}
