/*
 * Parameter name strings. Each static field holds text equal to its own name; for example,
 * CustomerId holds "CustomerId".
 */
namespace CymeVik.Web.UI.App_Code {
    public static class WebParameters {
        public static string CustomerGroupName = "CustomerGroupName";
        public static string CustomerId = "CustomerId";
        public static string CustomerNumber = "CustomerNumber";
        public static string EntityId = "EntityId";
        public static string InstitutionName = "InstitutionName";
    }
}
