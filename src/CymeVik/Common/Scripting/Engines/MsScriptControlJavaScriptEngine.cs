/*
 * Runs JavaScript through the COM Script Control. The constructor sets it to JavaScript with no
 * user interface and a timeout of timeoutMillis, 5000 by default. Variables and code accumulate in
 * the one control.
 */
using MSScriptControl;

namespace CymeVik.Common.Scripting.Engines
{
    public class MsScriptControlJavaScriptEngine : IJavaScriptEngine
    {
        private readonly ScriptControlClass _engine = new ScriptControlClass();

        public MsScriptControlJavaScriptEngine(int timeoutMillis = 5000)
        {
            _engine.Language = "JavaScript";
            _engine.AllowUI = false;
            _engine.Timeout = timeoutMillis;
        }

        public void AddVariable(string name, object value)
        {
            // With AddMembers false, scripts reach the object only through its name, not as global
            // members.
            _engine.AddObject(name, value, false);
        }

        public void AddCode(string code)
        {
            _engine.AddCode(code);
        }

        public object Execute(string script)
        {
            try {
                return _engine.Eval(script);
            } catch(System.Exception e) {
                // The control's Error object supplies the position; when it is null, line and
                // column are reported as 0.
                var error = _engine.Error;
                var lineNum = error == null ? 0 : error.Line;
				var columnNum = error == null ? 0 : error.Column;
                throw new ScriptingEngineExecutionException(e, lineNum, columnNum, script);
            }
        }
    

        /// <summary>
        /// The script control holds nothing that needs releasing here.
        /// </summary>
        public void Dispose()
        {
        }
}
}
