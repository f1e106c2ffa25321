/*
 * Collects named values and hands them to a ScriptingEngine through AddToEngine, which calls the
 * engine's AddVariable once per name.
 */
using System.Collections.Generic;

namespace CymeVik.Common.Scripting
{
    public class ScriptVariables
    {
        private readonly IDictionary<string, object> _data;

        public ScriptVariables()
        {
            _data = new Dictionary<string, object>();
        }

        public void AddVariable(string name, object value)
        {
            // Dictionary.Add throws on a name already added.
            _data.Add(name, value);
        }

        public void AddToEngine(ScriptingEngine scriptingEngine)
        {
            foreach (string key in _data.Keys) {
                scriptingEngine.AddVariable(key, _data[key]);
            }
        }
    }
}
