/*
 * Tests ScriptingEngine. Variables added before a script is loaded are visible while the script
 * runs, and a failing expression raises ScriptingEngineExecutionException carrying the script
 * text.
 */
using System;
using System.IO;
using CymeVik.Common.Scripting;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class ScriptingTests
    {
        [Fact]
        public void TheDefaultEngineRunsAddedScriptsWithTheVariablesSetBeforeThem()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "function bmi(kg, m) { return kg / (m * m); } var limit = maximum * 2;");
            try
            {
                var variables = new ScriptVariables();
                variables.AddVariable("maximum", 20);
                var engine = new ScriptingEngine();
                // Variables are added before the script because its top-level limit reads maximum.
                engine.AddVariables(variables);
                engine.AddScript(file);

                // 81 / (1.8 * 1.8) is 25 up to floating-point rounding, so only six decimal places
                // are compared.
                Assert.Equal(25.0, Convert.ToDouble(engine.Execute("bmi(81, 1.8)")), 6);
                Assert.Equal(40.0, Convert.ToDouble(engine.Execute("limit")));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AScriptErrorIsReportedWithTheScript()
        {
            var engine = new ScriptingEngine();

            var error = Assert.Throws<ScriptingEngineExecutionException>(() => engine.Execute("undefinedFunction()"));
            Assert.Contains("undefinedFunction", error.Script);
        }
    }
}
