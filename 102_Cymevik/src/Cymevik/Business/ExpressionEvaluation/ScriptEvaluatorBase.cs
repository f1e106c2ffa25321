/*
 * Wraps one MSScriptControl engine set up for VBScript or JavaScript and preloaded with the shared
 * CalculatedVariableFunctions library. Callers then feed variable assignments through
 * AddVariablesToScript and user code through AddCode into that same engine, so definitions build
 * up in one shared script state for the life of the object. Engine failures are rethrown as
 * CymeVikException with a ValidationMessage key for display.
 */
using System;
using System.Collections.Generic;
using MSScriptControl;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ExpressionEvaluation
{
    /// <summary>
    /// Evaluates a script of VBScript or JavaScript using a microsoft component.
    /// </summary>
    public class ScriptEvaluatorBase
    {
        private readonly ScriptLanguage _scriptLanguage;
        /// <summary>
        /// Created with the object and configured in the constructor, so every call on this
        /// instance runs in the same engine.
        /// </summary>
        private readonly ScriptControlClass _script = new ScriptControlClass();
        /// <summary>
        /// Passed to the control's Timeout in the constructor, which bounds how long a single
        /// script call may run.
        /// </summary>
        readonly int TIMEOUT = 5000;

        protected ScriptEvaluatorBase(ScriptLanguage scriptLanguage)
        {
            // Rejects any other enum value before the engine is configured.
            if (scriptLanguage != ScriptLanguage.VbScript && scriptLanguage != ScriptLanguage.JavaScript)
            {
                throw new CymeVikException(String.Format("Invalid script language: {0}", scriptLanguage),
                                             new ValidationMessage("InvalidScriptLanguage",
                                                                   new object[] {scriptLanguage}));
            }
            _scriptLanguage = scriptLanguage;

            // The enum member's name is the language string handed to the control.
            _script.Language = scriptLanguage.ToString();
            // Keeps script code from raising interactive UI such as message boxes.
            _script.AllowUI = false;
            _script.Timeout = TIMEOUT;

            if (scriptLanguage == ScriptLanguage.VbScript)
            {
                string vbfunctionCode = CalculatedVariableFunctions.Instance.VbScriptFunctions;
                _script.AddCode(vbfunctionCode);
            }
            else if (scriptLanguage == ScriptLanguage.JavaScript)
            {
                // This is the COM "pseudo-instance" of mshtml.HTMLDocumentClass:
                var JavaScriptDocument = new mshtml.HTMLDocument();

                // The final true also exposes the object's members as globals, so scripts can use
                // them without the document prefix.
                _script.AddObject("document", JavaScriptDocument, true);
                var javaScriptCode = CalculatedVariableFunctions.Instance.JavaScriptFunctions;
                _script.AddCode(javaScriptCode);
            }
        }

        public void AddVariablesToScript(IEnumerable<KeyValuePair<string, string>> variableValues)
        {
            if (variableValues == null)
                return; //nothing to do

            // JavaScript assignments declare the variable, while VBScript assigns bare, so key x
            // with value 3 becomes "var x=3" or "x=3"; the value goes in verbatim as script text,
            // so string values must carry their own quotes.
            var javascriptPrefix = _scriptLanguage == ScriptLanguage.JavaScript ? "var " : "";

            foreach (KeyValuePair<string, string> entry in variableValues)
            {
                var varName = entry.Key;
                var varValue = entry.Value;

                // Stops at the first entry that fails, and entries before it stay set in the
                // engine.
                try
                {
                    _script.ExecuteStatement(javascriptPrefix + varName + "=" + varValue);
                }
                catch (Exception)
                {
                    var errorMessage =
                        string.Format(
                            "Error trying to set the value of variable ({0}) to ({1}). Possible reason is that the variable name is a reserved word.",
                            varName, varValue);

                    throw new CymeVikException(errorMessage,
                                                 new ValidationMessage("ScriptEngineCouldNotSetValue",
                                                                       new object[] { errorMessage }));
                }
            }
        }

        /// <summary>
        /// Null or empty code is ignored; otherwise the code is added to the same engine that holds
        /// the library and variables.
        /// </summary>
        public void AddCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return;

            try
            {
                _script.AddCode(code);
            }
            catch (Exception)
            {
                // Built from the control's Error object, which describes the error raised by the
                // failed AddCode.
                string errorMessage = CreateScriptErrorString();
                throw new CymeVikException("Error in User Defined Function: " + errorMessage,
                                           new ValidationMessage("UserDefinedFunctionHasError", new object[] { errorMessage }));
            }
        }

        /// <summary>
        /// Formats the control's last error as description, line, column and offending text for the
        /// exception message.
        /// </summary>
        private string CreateScriptErrorString()
        {
            Error scriptError = _script.Error;
            return "Error (" + scriptError.Description + ") was found on line (" + scriptError.Line + ") and column (" + scriptError.Column + ") in the text (" + scriptError.Text + ")";
        }
    }
}
