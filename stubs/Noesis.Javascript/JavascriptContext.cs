// Stand-in for Javascript.NET (namespace Noesis.Javascript), a native V8 wrapper that no registry
// serves for this platform. It runs the scripts through the Jint interpreter (NuGet Jint 2.10.4).
// Written for this project from the calls its code makes; it is not the vendor's code.
using System;
using Jint;

namespace Noesis.Javascript
{
    /// <summary>
    /// One script context: parameters set and code run earlier stay visible to later Run calls.
    /// </summary>
    public class JavascriptContext : IDisposable
    {
        private readonly Engine _engine = new Engine();

        /// <summary>Makes a CLR value visible to scripts under the name.</summary>
        public void SetParameter(string name, object value)
        {
            _engine.SetValue(name, value);
        }

        /// <summary>Runs the code and returns the value of its last statement as a CLR object (null for undefined).</summary>
        public object Run(string code)
        {
            return _engine.Execute(code).GetCompletionValue().ToObject();
        }

        /// <summary>The interpreter holds only managed state, so there is nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
