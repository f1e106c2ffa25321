/*
 * Wraps RandomizationManager.SelectData in a static Function field that presentation code can call
 * with two int arguments to load a RandomizationConfiguration.
 */
using CymeVik.Business.Randomizers;

using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class RandomizationDataLoaders
    {
        #region RandomizationConfiguration

        /// <summary>
        /// The randomization configuration function.
        /// </summary>
        public static Function<int, int, RandomizationConfiguration> RandomizationConfiguration =
            new Function<int, int, RandomizationConfiguration>(RandomizationManager.SelectData);
        #endregion
    }
}
