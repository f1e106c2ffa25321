/*
 * Wraps ProjectSearcherManager.UniversalSubjectVariableSearcher in a static Function field that
 * presentation code calls with two int arguments to get an ISearcher for universal subject
 * variables.
 */
using CymeVik.Business.Projects;
using CymeVik.Business.Medications;

using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class SearcherDataLoaders
    {
        #region Universal Searcher
        /// <summary>
        /// The searcher function.
        /// </summary>
        public static Function<int, int, ISearcher> UniversalSubjectVariable =
            new Function<int, int, ISearcher>(ProjectSearcherManager.UniversalSubjectVariableSearcher);
        #endregion
    }
}
