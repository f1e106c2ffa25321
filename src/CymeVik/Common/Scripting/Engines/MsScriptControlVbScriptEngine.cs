/*
 * Runs VBScript in a COM script control behind the IJavaScriptEngine interface: variables and code
 * are added first, then Execute evaluates expressions against them. Failures in AddCode and
 * Execute are rethrown as ScriptingEngineExecutionException, carrying the failing text and the
 * error position the control reports.
 */
using System;
using MSScriptControl;

namespace CymeVik.Common.Scripting.Engines
{
	/// <summary>
	/// Runs VBScript in the script control, as MsScriptControlJavaScriptEngine runs JavaScript.
	/// </summary>
	public class MsScriptControlVbScriptEngine : IJavaScriptEngine
	{
		private ScriptControlClass _engine = new ScriptControlClass();

		public MsScriptControlVbScriptEngine( int timeoutMillis ) {
			_engine.Language = "VBScript";
			_engine.AllowUI = false;
			_engine.Timeout = timeoutMillis;
		}

		public void AddVariable( string name, object value ) {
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
				return _engine.Eval( script );
			}
			catch( Exception ex ) {
				throw CreateScriptingEngineExecutionException( script, ex );
			}
		}

		private ScriptingEngineExecutionException CreateScriptingEngineExecutionException( string code, Exception exception ) {
			// Read right after the failure, while the control still holds its error; a missing
			// error object gives line and column 0.
			var error = _engine.Error;
			return new ScriptingEngineExecutionException( exception, error?.Line ?? 0, error?.Column ?? 0, code );
		}

		public void Dispose() {
			_engine = null;
		}
	}
}
