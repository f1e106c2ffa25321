// Stand-in for the Microsoft Script Control (COM, namespace MSScriptControl), which no registry serves.
// It runs JScript/JavaScript through the Jint interpreter (NuGet Jint 2.10.4). VBScript has no engine
// here: code in that language is refused with an error. Written for this project from the calls its
// code makes; it is not the vendor's code.
using System;
using System.Linq;
using System.Reflection;
using Jint;
using Jint.Parser;
using Jint.Runtime;

namespace MSScriptControl
{
    /// <summary>
    /// One script host: code added with AddCode and objects added with AddObject stay visible to later
    /// ExecuteStatement and Eval calls. The Jint engine is made on first use, so Language and Timeout
    /// set right after construction apply to it.
    /// </summary>
    public class ScriptControlClass
    {
        private Engine _engine;

        public string Language { get; set; }

        /// <summary>Kept for the callers; this host never shows UI.</summary>
        public bool AllowUI { get; set; }

        /// <summary>Milliseconds one call may run; 0 or less means no limit.</summary>
        public int Timeout { get; set; }

        /// <summary>The last error, or null after a call that succeeded.</summary>
        public Error Error { get; private set; }

        public void AddCode(string code)
        {
            Run(code, false);
        }

        public void ExecuteStatement(string statement)
        {
            Run(statement, false);
        }

        /// <summary>Evaluates an expression and returns its value as a CLR object (null for undefined).</summary>
        public object Eval(string expression)
        {
            return Run(expression, true);
        }

        /// <summary>
        /// Makes the object visible to scripts under the name; with addMembers its public methods and
        /// properties are also reachable as globals.
        /// </summary>
        public void AddObject(string name, object obj, bool addMembers)
        {
            var engine = GetEngine();
            engine.SetValue(name, obj);
            if (!addMembers || obj == null)
                return;

            var type = obj.GetType();
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object)).Select(m => m.Name).Distinct())
                engine.Execute("function " + method + "() { return " + name + "." + method + ".apply(" + name + ", arguments); }");
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                engine.Execute("Object.defineProperty(this, '" + property.Name + "', { get: function() { return " + name + "." + property.Name + "; }, set: function(v) { " + name + "." + property.Name + " = v; } });");
        }

        private object Run(string code, bool returnValue)
        {
            Error = null;
            try
            {
                var engine = GetEngine();
                engine.Execute(code);
                return returnValue ? engine.GetCompletionValue().ToObject() : null;
            }
            catch (ParserException ex)
            {
                Error = new Error(ex.Description, ex.LineNumber, ex.Column, code);
                throw;
            }
            catch (JavaScriptException ex)
            {
                Error = new Error(ex.Message, ex.LineNumber, ex.Column, code);
                throw;
            }
            catch (Exception ex)
            {
                Error = new Error(ex.Message, 0, 0, code);
                throw;
            }
        }

        private Engine GetEngine()
        {
            if (_engine != null)
                return _engine;

            var language = (Language ?? "").ToLowerInvariant();
            if (language != "javascript" && language != "jscript")
                throw new NotSupportedException("Script language '" + Language + "' is not available; only JavaScript runs here.");

            int timeout = Timeout;
            _engine = new Engine(options =>
            {
                if (timeout > 0)
                    options.TimeoutInterval(TimeSpan.FromMilliseconds(timeout));
            });
            return _engine;
        }
    }
}
