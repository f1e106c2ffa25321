/*
 * Wraps RandomizationManager.SelectData as a static Function that takes two ints and returns a
 * RandomizationConfiguration.
 */
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class RandomizationDataLoaders
    {
        public static Function<int, int, RandomizationConfiguration> RandomizationConfiguration = new Function<int, int, RandomizationConfiguration>(
            RandomizationManager.SelectData
        );
    }
}
