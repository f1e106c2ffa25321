/*
 * Holds the string key under which data set options are cached.
 */
namespace CymeVik.Web.UI.Constants
{
    public static class CacheKeyConstants
    {
        public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";
    }
}
