/*
 * Runs JavaScript through the COM script control. The constructor fixes the language, turns off UI
 * and sets the timeout. Callers then register host objects, add code and evaluate expressions
 * against that same control, and script failures are rewrapped with the line and column the
 * control reports.
 */
using System;
using MSScriptControl;

namespace CymeVik.Common.Scripting.Engines
{
	public class MsScriptControlJavaScriptEngine : IJavaScriptEngine
	{
		private ScriptControlClass _engine = new ScriptControlClass();

		public MsScriptControlJavaScriptEngine( int timeoutMillis ) {
			_engine.Language = "JavaScript";
			_engine.AllowUI = false;
			_engine.Timeout = timeoutMillis;
		}

		public void AddVariable( string name, object value ) {
			// Passing false registers the object under its name without adding its members to the
			// global script namespace.
			_engine.AddObject( name, value, false );
		}

		public void AddCode( string code ) {
			try {
				_engine.AddCode( code );
			}
			catch( Exception ex ) {
				throw CreateScriptingEngineExecutionException( code, ex );
			}
		}

		public object Execute( string script ) {
			try {
				var result = _engine.Eval( script );

				return result;
			}
			catch( Exception ex ) {
				throw CreateScriptingEngineExecutionException( script, ex );
			}
		}

		/// <summary>
		/// Reads the control's Error after a failed call, so it is only meaningful inside the catch
		/// blocks; a missing Error leaves line and column at 0.
		/// </summary>
		private ScriptingEngineExecutionException CreateScriptingEngineExecutionException( string code, Exception exception ) {
			var error = _engine.Error;
			var line = error?.Line ?? 0;
			var column = error?.Column ?? 0;
			return new ScriptingEngineExecutionException( exception, line, column, code );
		}

		public void Dispose() {
			_engine = null;
		}
	}
}
