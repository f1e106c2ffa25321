/*
 * Wraps an IJavaScriptEngine chosen at construction and forwards variables, library code and
 * scripts to it. Variables and code added through AddScript live in the wrapped engine, so they
 * must be added before Execute relies on them. Dispose releases that engine.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;
using CymeVik.Common.Scripting.Engines;

namespace CymeVik.Common.Scripting
{
    public class ScriptingEngine : IDisposable
    {
        private readonly IJavaScriptEngine _engine;

        public ScriptingEngine(IJavaScriptEngine engine)
        {
            _engine = engine;
        }

        public void AddVariables(ScriptVariables variables)
        {
            variables.AddToEngine(this);
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor.
        /// Both give a Script Control engine with its 5000 ms default timeout.
        /// </summary>
        public ScriptingEngine()
        {
            _engine = new MsScriptControlJavaScriptEngine();
        }

        /// <summary>
        /// useV8 or asyncMode runs the script in the engine ScriptingEngineChooser picks; async mode
        /// sets no time limit.
        /// </summary>
        public ScriptingEngine(bool useV8 = false, bool asyncMode = false)
        {
            // The chooser receives only asyncMode; useV8 only decides whether the chooser is
            // consulted.
            _engine = useV8 || asyncMode
                ? ScriptingEngineChooser.GetJavaScriptEngine(asyncMode)
                : new MsScriptControlJavaScriptEngine();
        }

        public void AddScript(IEnumerable<string> scripts)
        {
            foreach (string script in scripts) AddScript(script);
        }

        public void AddScript(string filePathOrUrl)
        {
            string script;
            // Text starting with "http", including "https", is fetched over HTTP. A "~" path is
            // mapped to a file path first, and anything else is read as a file path.
            if (filePathOrUrl.StartsWith("http"))
            {
                script = HttpUtils.GetUrlText(filePathOrUrl);
            }
            else if (filePathOrUrl.StartsWith("~"))
            {
                script = FileUtils.GetFileText(FileUtils.MapPath(filePathOrUrl));
            }
            else
            {
                script = FileUtils.GetFileText(filePathOrUrl);
            }

            // The loaded code is added to the wrapped engine, so its definitions are available to
            // later Execute calls.
            _engine.AddCode(script);
        }

        public void AddVariable(string name, object value)
        {
            _engine.AddVariable(name, value);
        }

        public object Execute(string script)
        {
            return _engine.Execute(script);
        }

        /// <summary>
        /// Releases the engine.
        /// </summary>
        public void Dispose()
        {
            _engine.Dispose();
        }
    }
}
