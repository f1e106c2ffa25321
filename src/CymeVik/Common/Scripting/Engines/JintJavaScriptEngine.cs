/*
 * Runs JavaScript in one Jint Engine kept for the object's lifetime, so variables and code added
 * earlier are visible to later Execute calls. Execute returns the completion value as a .NET
 * object. Any failure is rethrown as ScriptingEngineExecutionException carrying the message and
 * script, with line and column left at zero.
 */
using Jint;

namespace CymeVik.Common.Scripting.Engines
{
    public class JintJavaScriptEngine : IJavaScriptEngine
    {
        private readonly Engine _engine = new Engine();

        public void AddVariable(string name, object value)
        {
            _engine.SetValue(name, value);
        }

        public void AddCode(string code)
        {
            _engine.Execute(code);
        }

        public object Execute(string script)
        {
            try
            {
                var jsValue = _engine.Execute(script).GetCompletionValue();
                return jsValue.ToObject();
            }
            catch (System.Exception ex)
            {
                throw new ScriptingEngineExecutionException(ex.Message, script, ex);
            }
        }
    

        /// <summary>
        /// The interpreter holds only managed state.
        /// </summary>
        public void Dispose()
        {
        }
}
}
