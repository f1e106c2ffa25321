// Stand-in for ClearScript's Windows script engines (namespace Microsoft.ClearScript.Windows), which
// need the Windows Active Scripting COM engines. This JavaScript engine runs through the Jint
// interpreter (NuGet Jint 2.10.4) by way of ScriptEngine; the project imports the namespace without
// calling into it. Written for this project from the calls its code makes; it is not the vendor's code.
namespace Microsoft.ClearScript.Windows
{
    public class JScriptEngine : ScriptEngine
    {
    }
}
