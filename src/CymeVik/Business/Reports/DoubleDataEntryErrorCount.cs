/*
 * Immutable pair of counts, subjects with errors and variables with errors, set once by the
 * constructor; the private setters keep them fixed afterwards.
 */
namespace CymeVik.Business.Reports
{
    public sealed class DoubleDataEntryErrorCount
    {
        public int SubjectsWithErrors { get; private set; }
        public int VariablesWithErrors { get; private set; }

        public DoubleDataEntryErrorCount(int subjectsWithErrors, int variablesWithErrors)
        {
            SubjectsWithErrors = subjectsWithErrors;
            VariablesWithErrors = variablesWithErrors;
        }
    }
}
