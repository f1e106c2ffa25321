namespace CymeVik.Web.UI.Constants {
    /// <summary>
    /// Constants related to the cache keys are located here
    /// </summary>
    public static class CacheKeyConstants {
        /// <summary>
        /// Constant key for the export data cache
        /// </summary>
        public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";
    }
}
