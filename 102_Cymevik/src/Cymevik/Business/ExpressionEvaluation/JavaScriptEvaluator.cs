using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ExpressionEvaluation
{
    /// <summary>
    /// Evaluates JavaScript using the Microsoft Script control.
    /// </summary>
    public class JavaScriptEvaluator : ScriptEvaluatorBase
    {
        /// <summary>
        /// Passes JavaScript to the base constructor, which adds the document object and the shared
        /// functions.
        /// </summary>
        public JavaScriptEvaluator()
            : base(ScriptLanguage.JavaScript)
        {
        }

        public void Validate(string script)
        {
        }
    }
}
