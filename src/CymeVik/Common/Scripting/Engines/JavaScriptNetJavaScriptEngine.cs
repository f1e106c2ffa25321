/*
 * Wraps one Noesis JavascriptContext, so variables and code added earlier stay visible to later
 * scripts; only Execute converts failures into ScriptingEngineExecutionException.
 */
using System;
using Noesis.Javascript;

namespace CymeVik.Common.Scripting.Engines
{
    public class JavaScriptNetJavaScriptEngine : IJavaScriptEngine
    {
        private readonly JavascriptContext _engine = new JavascriptContext();

        public void AddVariable(string name, object value)
        {
            _engine.SetParameter(name, value);
        }

        public void AddCode(string code)
        {
            // Errors from Run propagate here unwrapped, unlike in Execute.
            _engine.Run(code);
        }

        public object Execute(string script)
        {
            try
            {
                return _engine.Run(script);
            }
            catch (Exception ex)
            {
                // Carries the failing script text and keeps the original exception as inner.
                throw new ScriptingEngineExecutionException(ex.Message, script, ex);
            }
        }
    

        public void Dispose()
        {
            _engine.Dispose();
        }
}
}
