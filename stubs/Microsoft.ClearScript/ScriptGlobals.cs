// Stand-in for ClearScript (namespace Microsoft.ClearScript): the engine's global variables by name
// (the engine's Script property). Written for this project from the calls its code makes; it is not
// the vendor's code.
namespace Microsoft.ClearScript
{
    public sealed class ScriptGlobals
    {
        private readonly ScriptEngine _engine;

        internal ScriptGlobals(ScriptEngine engine)
        {
            _engine = engine;
        }

        public object this[string name]
        {
            get { return _engine.GetGlobal(name); }
            set { _engine.SetGlobal(name, value); }
        }
    }
}
