/*
 * Exposes two searcher factories from ProjectSearcherManager as static Function objects that each
 * return an ISearcher; the copy-variable one takes an extra bool.
 */
using CymeVik.Business.Projects;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class SearcherDataLoaders
    {
        public static Function<int, int, bool, ISearcher> CopyVariable = new Function<int, int, bool, ISearcher>(
            ProjectSearcherManager.CopyVariableSearcher
        );

        public static Function<int, int, ISearcher> UniversalSubjectVariable = new Function<int, int, ISearcher>(
            ProjectSearcherManager.UniversalSubjectVariableSearcher
        );
    }
}
