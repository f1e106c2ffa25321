/*
 * Exposes one StringBuilderExt to scripts as "Output" and to the caller through the Output
 * property.
 */
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Scripting
{
    public class ReportScriptVariables : ScriptVariables
    {
        public StringBuilderExt Output { get; private set; }
        public ReportScriptVariables()
        {
            Output = new StringBuilderExt();
            AddVariable("Output", Output);
        }
    }
}
