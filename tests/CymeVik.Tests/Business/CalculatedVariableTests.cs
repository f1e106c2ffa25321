/*
 * xUnit tests for the JavaScript evaluator behind calculated variables and for two helpers that
 * produce scripts for it. Before any test runs, the static constructor gives the evaluator empty
 * shared scripts under a temporary root and points FileUtils.ApplicationPhysicalPath there. Each
 * test then goes through Evaluate, which builds one evaluator for a single expression and disposes
 * it after one call. Between them the tests check how typed values reach the script, how missing
 * and NaN results come back, how failures surface as CymeVikException, how validation works, how
 * recoded-variable scripts are generated, and how assignments are parsed.
 */
using System.Collections.Generic;
using System.IO;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class CalculatedVariableTests
    {
        static CalculatedVariableTests()
        {
            // The evaluator loads the site's shared helper scripts (_content\js) once; they are not in
            // the first commit, so empty ones stand at a temporary site root, named as the evaluator asks.
            string root = Path.Combine(Path.GetTempPath(), "cymevik-business-tests");
            // The path ends in a separator, so appending a dummy name and taking its directory
            // gives the js folder itself, which CreateDirectory then makes along with every
            // parent.
            string scripts = Path.Combine(root, @"_content\js\");
            Directory.CreateDirectory(Path.GetDirectoryName(scripts + "x"));
            foreach (string name in new[] { "stx.Business.Utils.js", "ScriptEvaluator.Dependency.Stubs.js", "ScriptEvaluator.SubjectReport.Stubs.js", "ScriptEvaluator.VariablePanel.Stubs.js", "stx.Business.Utils.vb" })
            {
                File.WriteAllText(scripts + name, "");
            }
            // This must be set before any evaluator is built, and the static constructor runs
            // before the first test in the class.
            FileUtils.ApplicationPhysicalPath = root;
        }

        private static string Evaluate(string expression, string functions, Dictionary<string, string> values, Dictionary<string, VariableType> types)
        {
            using (var evaluator = new ScriptEvaluator(ScriptLanguage.JavaScript, expression, functions))
            {
                return evaluator.Evaluate(values, types);
            }
        }

        [Fact]
        public void ACalculatedVariableIsWorkedOutFromTheEnteredValues()
        {
            // "080" is typed Numeric and gives 80, so bmi is 80 / (2 * 2) = 20. The name holds a
            // quote and a backslash to show that text values reach the script unchanged.
            var values = new Dictionary<string, string> { { "WEIGHT", "080" }, { "HEIGHT", "2" }, { "VISIT", "2005-03-15" }, { "NAME", "O\"Brien \\ Jr" } };
            var types = new Dictionary<string, VariableType> { { "WEIGHT", VariableType.Numeric }, { "HEIGHT", VariableType.Numeric }, { "VISIT", VariableType.Date }, { "NAME", VariableType.Text } };

            string result = Evaluate("bmi(WEIGHT, HEIGHT) + ' ' + VISIT.getFullYear() + '-' + (VISIT.getMonth() + 1) + '-' + VISIT.getDate() + ' ' + NAME",
                "function bmi(kg, m) { return kg / (m * m); }", values, types);

            // getMonth() counts from 0, so March is 2 + 1 = 3, and the numbers are joined without
            // padding.
            Assert.Equal("20 2005-3-15 O\"Brien \\ Jr", result);
        }

        [Fact]
        public void AMissingValueIsUndefinedAndANaNResultIsEmpty()
        {
            var types = new Dictionary<string, VariableType> { { "AGE", VariableType.Numeric } };

            // A variable that is declared but has no value is still defined in the script, as
            // undefined. AGE * 2 is then NaN, and NaN comes back as an empty string.
            Assert.Equal("undefined", Evaluate("typeof AGE", null, new Dictionary<string, string>(), types));
            Assert.Equal("", Evaluate("AGE * 2", null, new Dictionary<string, string>(), types));
        }

        [Fact]
        public void BadValuesScriptsAndLanguagesAreReportedAsCymeVikErrors()
        {
            var types = new Dictionary<string, VariableType> { { "AGE", VariableType.Numeric } };

            // A value that does not parse for its declared type fails before the script runs, and
            // the message names the variable in brackets.
            var notANumber = Assert.Throws<CymeVikException>(() => Evaluate("AGE", null, new Dictionary<string, string> { { "AGE", "12a" } }, types));
            Assert.Contains("(AGE): the value is not a valid number", notANumber.Message);
            var scriptError = Assert.Throws<CymeVikException>(() => Evaluate("AGE +* 2", null, new Dictionary<string, string> { { "AGE", "1" } }, types));
            Assert.StartsWith("Error evaluating Expression", scriptError.Message);
            // An error in the function text gets its own message prefix, distinct from the one for
            // an error in the expression.
            var functionError = Assert.Throws<CymeVikException>(() => Evaluate("1", "function broken( {", null, types));
            Assert.StartsWith("Error in User Defined Function", functionError.Message);
            Assert.Throws<CymeVikException>(() => new ScriptEvaluator(ScriptLanguage.None, "1", null));
        }

        [Fact]
        public void ValidationRunsTheFormulaOnSampleValuesOfEachType()
        {
            var types = new Dictionary<string, VariableType> { { "VISIT", VariableType.Date }, { "AGE", VariableType.Numeric } };

            // Validation returns null when the formula runs on a sample value of each declared
            // type. It returns something non-null when it fails, such as calling a method the
            // sample date does not have.
            Assert.Null(ScriptEvaluator.ValidateExpressionThatUsesVariableDeclarations(ScriptLanguage.JavaScript, types, "VISIT.getFullYear() - AGE", ""));
            Assert.NotNull(ScriptEvaluator.ValidateExpressionThatUsesVariableDeclarations(ScriptLanguage.JavaScript, types, "VISIT.noSuchMethod()", ""));
        }

        [Fact]
        public void ARecodedVariableWithNoRecodedValuesKeepsTheOriginalValue()
        {
            // The recoded variable is built through its non-public instance constructor by
            // reflection. No recoded values are added, so the generated script has to hand back V1
            // as it stands.
            var recoded = (CymeVik.Business.DataSets.DataSetOutputVariableRecoded)System.Activator.CreateInstance(typeof(CymeVik.Business.DataSets.DataSetOutputVariableRecoded),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { new CymeVik.Business.DataSets.DataSetOutputVariable(), 1, false }, null);
            string script = CymeVik.Business.DataSets.JsScriptFunctionGenerator.GenerateRecodedVariableScript("recode", recoded);

            Assert.Equal("7", Evaluate("recode()", script, new Dictionary<string, string> { { "V1", "7" } }, new Dictionary<string, VariableType> { { "V1", VariableType.Numeric } }));
        }

        [Fact]
        public void AnAssignmentWithoutAClosingSemicolonIsStillClosed()
        {
            // The assignment has no closing semicolon, yet the output still closes the setValue
            // call.
            Assert.Equal("gvc('x').setValue(1+3)", CymeVik.Business.Variables.ParsedVariableExpression.GetParsedExpression("#x = 1+3"));
        }
    }
}
