/*
 * Evaluates one expression in VBScript or JavaScript, either with no inputs or with variable
 * values supplied as strings, and returns the result as text. The constructor picks the engine and
 * loads the shared function library, then any user-defined functions. Evaluate turns the typed
 * values into script literals, declares them in the engine and runs the stored expression. The two
 * static validators build a placeholder value for each variable type, run the expression in a
 * throwaway instance and return an error object instead of throwing. Engine failures are wrapped
 * in CymeVikException with a validation message key, and Dispose releases the engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Scripting;
using CymeVik.Common.Scripting.Engines;

namespace CymeVik.Business.ExpressionEvaluation
{
	/// <summary>
	/// One instance holds one expression and owns its engine, so callers must dispose it, as the
	/// static validators do with using.
	/// </summary>
	public sealed class ScriptEvaluator : IDisposable
	{
		/// <summary>
		/// Stored for a JavaScript variable with no value, so the declaration reads var x=eval('');
		/// (which gives undefined) instead of having nothing after the equals sign.
		/// </summary>
		private const string JavascriptNullEquivalent = "eval('');";

		/// <summary>
		/// Appended after each generated assignment; a VBScript colon separates statements on one
		/// line, so all declarations fit in one AddCode call.
		/// </summary>
		private const string JavascriptLineTerminator = ";";
		private const string VbScriptLineTerminator = ":";

		#region Fields (6) 

		private readonly IJavaScriptEngine _engine;
		private readonly ScriptLanguage _scriptLanguage;
		private readonly string _expression;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Any language other than the two supported ones throws before an engine is created. The
		/// shared library is added before the user-defined functions, so those functions can call
		/// library functions as they load.
		/// </summary>
		public ScriptEvaluator(ScriptLanguage scriptLanguage, string expression, string userDefinedFunctions)
		{
			if (scriptLanguage != ScriptLanguage.VbScript
				&& scriptLanguage != ScriptLanguage.JavaScript)
			{
				string errorMessage = "Invalid script language: " + scriptLanguage;
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("InvalidScriptLanguage", scriptLanguage)); 
			}

			if (scriptLanguage == ScriptLanguage.VbScript)
			{
				_engine = new MsScriptControlVbScriptEngine(5000);
				_engine.AddCode(CalculatedVariableFunctions.Instance.VbScriptFunctions);
			}
			else
			{
				_engine = ScriptingEngineChooser.GetJavaScriptEngine(false);
				_engine.AddCode(CalculatedVariableFunctions.Instance.JavaScriptFunctions);
			}

			_scriptLanguage = scriptLanguage;
			_expression = expression;
			AddUserDefinedFunctions(userDefinedFunctions);
		}

		#endregion Constructors 

		#region Methods (12) 

		// Public Methods (5) 

		public void AddObject(string name, Object objectToAdd)
		{
			// Exposes a host object to scripts under the given name; ValidateExpression uses this
			// for each JavaScript object it is given.
			_engine.AddVariable(name, objectToAdd);
		}

		/// <summary>
		/// Runs the stored expression using only what the engine already holds, such as objects
		/// from AddObject or the validation array entries.
		/// </summary>
		public string Evaluate()
		{
			object result;
			try
			{
				result = _engine.Execute(_expression);

				// A JavaScript NaN, for example from parseInt('abc'), counts as no result, so the
				// caller gets an empty string instead of "NaN".
				if (_scriptLanguage == ScriptLanguage.JavaScript
					&& result is Double)
				{
					double doubleResult = (double)result;
					if(double.IsNaN(doubleResult)) 
					{
						result = null;
					}
				}
			}
			catch (CymeVikException)
			{
				// CymeVikExceptions already carry a specific message and key, so they pass through
				// here instead of being rewrapped by the general catch below.
				throw;
			}
			catch (ScriptingEngineExecutionException exception)
			{
				string errorMessage = "Error Evaluating Expression: " + CreateScriptErrorString(exception);
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("ExpressionHasError", errorMessage));
			}
			catch (Exception exception)
			{
				string errorMessage = "Error Evaluating Expression: " + exception.Message;
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("ExpressionHasError", errorMessage));
			}

			// A null result, NaN included, becomes an empty string; any other result uses its
			// ToString.
			return (result == null ? null : result.ToString()) ?? string.Empty;
		}

		/// <summary>
		/// The caller's variableValues dictionary is rewritten in place with script literals, and
		/// typed variables that had no value are added to it.
		/// </summary>
		public string Evaluate(IDictionary<string, string> variableValues, IDictionary<string, VariableType> variableValueTypes)
		{
			// Runs outside the try block, so a value that is not a valid number surfaces as a
			// CymeVikException and not as an expression error.
			FormatVariableValues(_scriptLanguage, variableValues, variableValueTypes);

			object result;
			try
			{
				// Declarations are added before the expression runs, so it can refer to the
				// variables by name.
				SetValueOfVariablesInScriptingEngine(variableValues);
				result = _engine.Execute(_expression);

				if (_scriptLanguage == ScriptLanguage.JavaScript
					&& result is Double)
				{
					double doubleResult = (double)result;
					if(double.IsNaN(doubleResult)) 
					{
						result = null;
					}
				}
			}
			catch (CymeVikException)
			{
				throw;
			}
			catch (ScriptingEngineExecutionException exception)
			{
				string errorMessage = "Error evaluating Expression: " + CreateScriptErrorString(exception);
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("UserDefinedFunctionHasError", errorMessage));
			}
			catch (Exception exception)
			{
				string errorMessage = "Error evaluating Expression: " + exception.Message;
				ValidationMessage validationMessage = new ValidationMessage("ExpressionHasError", errorMessage);
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage), validationMessage);
			}

			return (result == null ? null : result.ToString()) ?? string.Empty;
		}

		/// <summary>
		/// Checks that an expression runs when each declared variable holds a placeholder of its
		/// type; returns null on success and a message on failure instead of throwing.
		/// GetDummyVariableValues runs outside the try, so an unsupported type still throws.
		/// </summary>
		public static ValidationMessage ValidateExpressionThatUsesVariableDeclarations(ScriptLanguage language, IDictionary<string, VariableType> variableValueTypes, string expression, string userDefinedFunctions)
		{
			IDictionary<string, string> dummyVariableValues = GetDummyVariableValues(variableValueTypes);

			try
			{
				using (var evaluator = new ScriptEvaluator(language, expression, userDefinedFunctions))
				{
					evaluator.Evaluate(dummyVariableValues, variableValueTypes);
				}
			}
			catch (Exception exception)
			{
				if (language == ScriptLanguage.JavaScript)
				{
					//If this is a user-defined function error, it could have a script error in it, so we
					//make a ScriptErrorMessage object and see if that causes a script error in it.
					var scriptError = new ScriptErrorMessage(exception.Message, "", userDefinedFunctions);
					return new ValidationMessage("JavaScriptValidationError", scriptError.ErrorMessagePart);
				}

				// Non-JavaScript failures return the raw exception message.
				return new ValidationMessage("GenericError", exception.Message);
			}

			return null;
		}

		/// <summary>
		/// Like the method above, but returns a CymeVikError and lets the caller add stub functions
		/// and host objects. The placeholders are formatted as JavaScript literals and stored in
		/// gvvSourceArray instead of declared as variables, and then the parameterless Evaluate
		/// runs. Example: a numeric variable age becomes gvvSourceArray['age']=1.
		/// </summary>
		public static CymeVikError ValidateExpression(ScriptLanguage language, IDictionary<string, VariableType> variableValueTypes, string expression, string userDefinedFunctions, bool isVariablePanel, bool includeDependencyStubs, bool includeSubjectReportStubs, bool useHtmlErrorMessage, IDictionary jsObjects)
		{
			IDictionary<string, string> dummyVariableValues = GetDummyVariableValues(variableValueTypes);
			FormatVariableValues(ScriptLanguage.JavaScript, dummyVariableValues, variableValueTypes);

			try
			{
				using (var evaluator = new ScriptEvaluator(language, expression, userDefinedFunctions))
				{
					if (isVariablePanel)
					{
						// Stubs are added after the constructor has loaded the user-defined
						// functions and before the expression runs.
						evaluator._engine.AddCode(CalculatedVariableFunctions.Instance.VariablePanelFunctionStubs);
					}

					if(includeDependencyStubs)
					{
						evaluator._engine.AddCode(CalculatedVariableFunctions.Instance.DependencyFunctionStubs);
					}

					if(includeSubjectReportStubs)
					{
						evaluator._engine.AddCode(CalculatedVariableFunctions.Instance.SubjectReportFunctionStubs);
					}

					evaluator.InitializeSourceArrayForValidation(dummyVariableValues);

					if(language == ScriptLanguage.JavaScript
						&& jsObjects != null)
					{
						foreach(DictionaryEntry entry in jsObjects)
						{
							evaluator.AddObject((string)entry.Key, entry.Value);
						}
					}

					evaluator.Evaluate();
				}
			}
			catch (Exception exception)
			{
				if (language == ScriptLanguage.JavaScript)
				{
					var scriptError = new ScriptErrorMessage(exception.Message, "", userDefinedFunctions);
					// useHtmlErrorMessage picks between two renderings of the same script error.
					string errorMessage = useHtmlErrorMessage ? scriptError.ErrorMessageForHtml : scriptError.ErrorMessagePart;
					return ErrorDefinition.Expression.JavaScriptValidationErrorGeneric.ToError(errorMessage);
				}

				return ErrorDefinition.General.UnexpectedError.ToError(exception.Message);
			}

			return null;
		}

		// Private Methods (7) 

		private void InitializeSourceArrayForValidation(IEnumerable<KeyValuePair<string, string>> variableValues)
		{
			if(variableValues == null)
			{
				return;
			}

			if(_scriptLanguage != ScriptLanguage.JavaScript)
			{
				// This is thrown before the try below, so it reaches the caller unwrapped; in
				// ValidateExpression the general catch turns it into an UnexpectedError.
				throw new Exception("Can only use array validation for JavaScript expressions.");
			}

			string name = null;
			string value = null;

			try
			{
				foreach (var variableValue in variableValues)
				{
					name = variableValue.Key;
					value = variableValue.Value;

					// One AddCode call per entry, so on failure name and value identify the
					// failing entry. Values are pasted as they are, so they must already be
					// literals such as FormatVariableValues produces.
					string code = "gvvSourceArray['" + name + "']=" + value;
					_engine.AddCode(code);
				}
			}
			catch (Exception)
			{
				string errorMessage = string.Format("Error setting validation variable ({0}) to ({1}). Possible reason is that the variable name is a reserved word.", name, value);
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("ScriptEngineCouldNotSetValue", errorMessage));
			}
		}

		/// <summary>
		/// Builds all declarations into one script and adds it in a single call. Example: x=1 and
		/// y="a" give var x=1;var y="a"; in JavaScript and x=1:y="a": in VBScript.
		/// </summary>
		private void SetValueOfVariablesInScriptingEngine(IEnumerable<KeyValuePair<string, string>> variableValues)
		{
			if (variableValues == null)
			{
				return;
			}

			string preVariable = _scriptLanguage == ScriptLanguage.JavaScript ? "var " : "";
			string lineTerminator = _scriptLanguage == ScriptLanguage.JavaScript ? JavascriptLineTerminator : VbScriptLineTerminator;

			StringBuilder allCode = new StringBuilder();

			string name = null;
			string value = null;
			
			try
			{
				foreach (var variableValue in variableValues)
				{
					name = variableValue.Key;
					value = variableValue.Value;

					allCode.Append(preVariable).Append(name).Append("=").Append(value).Append(lineTerminator);
				}

				_engine.AddCode(allCode.ToString());
			}
			catch (Exception)
			{
				// The only AddCode call comes after the loop, so name and value here hold the last
				// pair appended.
				string errorMessage = string.Format("Error trying to set the value of variable ({0}) to ({1}). Possible reason is that the variable name is a reserved word.", name, value);
				throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
					new ValidationMessage("ScriptEngineCouldNotSetValue", errorMessage));
			}
		}

		private void AddUserDefinedFunctions(string userDefinedFunctions)
		{
			// Null or empty means there are no user functions, and nothing is added.
			if (!string.IsNullOrEmpty(userDefinedFunctions))
			{
				try
				{
					_engine.AddCode(userDefinedFunctions);
				}
				catch (ScriptingEngineExecutionException exception)
				{
					string errorMessage = "Error in User Defined Function: " + CreateScriptErrorString(exception);
					throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
						new ValidationMessage("UserDefinedFunctionHasError", errorMessage));
				}
				catch (Exception exception)
				{
					// With no line or column available on this path, the whole user script goes
					// into the message.
					string errorMessage = "Error in User Defined Function: " + exception.Message + ". SCRIPT: " + userDefinedFunctions;
					throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
						new ValidationMessage("UserDefinedFunctionHasError", errorMessage));
				}
			}
		}

		/// <summary>
		/// Walks the declared types, not the values. A typed variable missing from variableValues
		/// gets the null equivalent, and values with no declared type are left as they are. Each
		/// entry is overwritten with a literal ready to paste after an equals sign.
		/// </summary>
		private static void FormatVariableValues(ScriptLanguage scriptLanguage, IDictionary<string, string> variableValues, IEnumerable<KeyValuePair<string, VariableType>> variableValueTypes)
		{
			if (variableValues == null)
			{
				return;
			}

			foreach (var valueType in variableValueTypes)
			{
				string variableName = valueType.Key;

				string variableValue;
				variableValues.TryGetValue(variableName, out variableValue);

				VariableType variableType = valueType.Value;
				string formattedValue;
				if (variableValue == null)
				{
					string nullEqiuvalent = scriptLanguage == ScriptLanguage.JavaScript ? JavascriptNullEquivalent : "null";
					variableValues[variableName] = nullEqiuvalent;
				}
				else
				{
					//Format the value so that it is a valid Javascript/VBScript string/date/number...
					formattedValue = variableValue;

					// The number is parsed only to check it, and the trimmed text is what gets
					// stored. Parsing uses the invariant culture without thousands separators, so
					// 1,5 is rejected.
					if (variableType.HasNumericValue())
					{
						formattedValue = StringUtils.TrimLeadingZeros(formattedValue);

						double numericValue;
						if (!double.TryParse(formattedValue, NumberStyles.Float, CultureInfo.InvariantCulture, out numericValue))
						{
							string errorMessage = string.Format("Error trying to set the value of variable ({0}): the value is not a valid number.", variableName);
							throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
								new ValidationMessage("ScriptEngineCouldNotSetValue", errorMessage));
						}
					}
					else if (variableType == VariableType.Date)
					{
						//turn the date into something that is valid for Javascript or VBScript
						if (scriptLanguage == ScriptLanguage.JavaScript)
						{
							// JavaScript Date months start at zero, hence Month-1: a parsed March
							// date passes 2. The time of day is dropped.
							DateTime date = DateTime.Parse(formattedValue);

							formattedValue = string.Format("new Date({0}, {1}, {2})", date.Year, date.Month-1, date.Day);
						}
						else
						{
							DateTime date = DateTime.Parse(formattedValue);
							// VBScript gets unpadded year-month-day text, so month 3 day 7 ends in
							// -3-7.
							formattedValue = string.Format("CDate(\"{0}-{1}-{2}\")", date.Year, date.Month, date.Day);						
						}
					}
					else
					{						
						//Add quotation marks around the value so that it is treated like a string in the scripting engine.
						formattedValue = scriptLanguage == ScriptLanguage.JavaScript
							? formattedValue.Replace("\\", "\\\\").Replace("\"", "\\\"")
							: formattedValue.Replace("\"", "\"\"");
						formattedValue = StringUtils.AddDoubleQuotes(formattedValue);

						if (variableType == VariableType.Text || variableType == VariableType.Memo)
						{
							// After quoting, each CRLF pair in Text and Memo values becomes the
							// two escapes \r\n, so the literal stays on one line.
							formattedValue = formattedValue.Replace("\r\n", "\\r\\n");
						}
					}

					variableValues[variableName] = formattedValue;
				}

			}
		}

		private static string CreateScriptErrorString(ScriptingEngineExecutionException exception)
		{
			// Example: Error (msg) was found on line (2) and column (5) in the text (script).
			return "Error (" + exception.Message + ") was found on line (" + exception.LineNumber + ") and column ("
				   + exception.ColumnNumber + ") in the text (" + exception.Script + ")";
		}

		/// <summary>
		/// Maps each declared variable to a raw placeholder chosen by its type;
		/// FormatVariableValues later turns these into literals. Unsupported types throw, and Add
		/// throws if a name repeats.
		/// </summary>
		private static IDictionary<string, string> GetDummyVariableValues(IEnumerable<KeyValuePair<string, VariableType>> types)
		{
			IDictionary<string, string> dummyValues = new Dictionary<string, string>();

			foreach (var type in types)
			{
				string value;

				VariableType variableType = type.Value;
				
				if (variableType.HasNumericValue())
				{
					value = "1";
				}
                else if (variableType == VariableType.Date)
				{
					value = "1/1/2005";
				}
				else if (variableType.IsDocumentOrSignature())
				{
					value = @"c:\temp\document.txt";
				}
				else if (variableType == VariableType.Text || variableType == VariableType.Memo)
				{
					value = "text";
				}
				else
				{
					string errorMessage = "Unexpected variable type: " + variableType;
					throw new CymeVikException(errorMessage, ErrorDefinition.General.UnexpectedError.ToError(errorMessage),
						new ValidationMessage("UnexpectedVariableType", variableType));
				}

				dummyValues.Add(type.Key, value);
			}

			return dummyValues;
		}

		#endregion Methods 

		public void Dispose()
		{
			// Releases the engine; the instance can't evaluate afterwards.
			this._engine.Dispose();
		}
	}
}
