/*
 * Runs JavaScript in a ClearScript V8 engine created with date-time conversion on. Host values are
 * exposed as script globals, and engine errors are mapped to ScriptingEngineExecutionException.
 * Only Execute is guarded by the timeout, through a one-shot timer that interrupts the engine. The
 * nested ErrorDetails parser pulls the line and column out of V8's error text.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.ClearScript;
using Microsoft.ClearScript.V8;

namespace CymeVik.Common.Scripting.Engines
{
	public class V8ScriptingEngine : IJavaScriptEngine
	{
		private readonly int _timeOutMilliseconds;
		private readonly V8ScriptEngine _engine = new V8ScriptEngine( V8ScriptEngineFlags.EnableDateTimeConversion );

		public V8ScriptingEngine( int timeoutMillis ) {
			_timeOutMilliseconds = timeoutMillis;
		}

		public void AddVariable( string name, object value ) {
			_engine.Script[ name ] = value;
		}

		public void AddCode( string code ) {
			try {
				_engine.Execute( code );
			}
			catch( ScriptEngineException ex ) {
				var errorDetails = new ErrorDetails( ex.ErrorDetails );
				throw new ScriptingEngineExecutionException( ex, errorDetails.LineNumber, errorDetails.ColumnNumber, code );
			}
			catch( ScriptInterruptedException ex ) {
				throw new ScriptingEngineExecutionException( "Script execution timed out", code, ex );
			}
			catch( Exception ex ) {
				throw new ScriptingEngineExecutionException( ex.Message, code, ex );
			}
		}

		public object Execute( string script ) {
			try {
				// The timer fires once after the timeout, since a period of 0 means no repeat, and
				// calls Interrupt, which surfaces as ScriptInterruptedException. Leaving the using
				// block disposes the timer once evaluation returns.
				using( new Timer( ( state ) => {
					_engine.Interrupt();
				}, null, _timeOutMilliseconds, 0 ) ) {
					var result = _engine.Evaluate( script );

					// JavaScript undefined is handed back to callers as null.
					if( result == Undefined.Value ) {
						return null;
					}

					return result;
				}
			}
			catch( ScriptEngineException ex ) {
				var errorDetails = new ErrorDetails( ex.ErrorDetails );
				throw new ScriptingEngineExecutionException( ex, errorDetails.LineNumber, errorDetails.ColumnNumber, script );
			}
			catch( ScriptInterruptedException ex ) {
				throw new ScriptingEngineExecutionException( "Script execution timed out", script, ex );
			}
			catch( Exception ex ) {
				throw new ScriptingEngineExecutionException( ex.Message, script, ex );
			}
		}

		public void Dispose() {
			_engine.Dispose();
		}

		private sealed class ErrorDetails
		{
			private const string ErrorDetailRegexString = @"at Script \[.+?\]:(?<Line>\d+):(?<Column>\d+) ->";
			private static readonly Regex ErrorDetailRegex = new Regex( ErrorDetailRegexString );

			public int LineNumber { get; }
			public int ColumnNumber { get; }

			public ErrorDetails( string v8ErrorDetails ) {
				if( string.IsNullOrEmpty( v8ErrorDetails ) ) {
					return;
				}

				var match = ErrorDetailRegex.Match( v8ErrorDetails );
				if( match.Success ) {
					var lineNumberCapture = match.Groups["Line"]?.Value;
					var columnCapture = match.Groups["Column"]?.Value;

					int.TryParse( lineNumberCapture, out var lineNumber );
					int.TryParse( columnCapture, out var columnNumber );

					LineNumber = lineNumber;
					ColumnNumber = columnNumber;
				}
			}
		}
	}
}
