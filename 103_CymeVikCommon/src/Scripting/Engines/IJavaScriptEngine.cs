using Jint;
using Jint.Native;

namespace CymeVik.Common.Scripting.Engines
{
    /// <summary>
    /// The interface for working with CymeVik JavaScript engines.
    /// </summary>
    public interface IJavaScriptEngine
    {
        /// <summary>
        /// Adds a global variable to the engine and assigns it a value.
        /// </summary>
        /// <param name="name">The global name of the variable in the engine.</param>
        /// <param name="value">The value to assign.</param>
        void AddVariable(string name, object value);
        /// <summary>
        /// Adds script code to the engine.
        /// </summary>
        void AddCode(string code);
        /// <summary>
        /// Runs the script and returns its result as an object.
        /// </summary>
        object Execute(string script);



    }
}
