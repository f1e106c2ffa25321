// Stand-in for ClearScript's V8 engine (namespace Microsoft.ClearScript.V8). Its native V8 package is
// x64 only, so this engine runs the scripts through the Jint interpreter (NuGet Jint 2.10.4) by way
// of ScriptEngine. Written for this project from the calls its code makes; it is not the vendor's code.
using System;

namespace Microsoft.ClearScript.V8
{
    public class V8ScriptEngine : ScriptEngine
    {
        public V8ScriptEngine()
            : this(V8ScriptEngineFlags.None)
        {
        }

        /// <summary>
        /// Jint already turns CLR DateTime values into script Dates and back, so
        /// EnableDateTimeConversion needs no more work here.
        /// </summary>
        public V8ScriptEngine(V8ScriptEngineFlags flags)
        {
        }
    }

    [Flags]
    public enum V8ScriptEngineFlags
    {
        None = 0,
        EnableDateTimeConversion = 1
    }
}
