/*
 * Adds one string-returning extension method to int.
 */
namespace CymeVik.Web.App._mvc.Controllers
{
    public static class IntegerExtensions
    {
        public static string Encrypt(this int value)
        {
            return "";
        }
    }
}
