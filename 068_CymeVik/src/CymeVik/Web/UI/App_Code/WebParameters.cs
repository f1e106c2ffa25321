namespace CymeVik.Web.UI.App_Code {
    ////-------------------------------------------------------------------
    /// <summary>
    ///   This class is used to manage parameters passed to web pages.
    /// </summary>
    ////-------------------------------------------------------------------
    public static class WebParameters {
        ////-------------------------------------------------------------------
        /// <summary>
        ///   Used to retrieve the name of a selected customer group.
        /// </summary>
        ////-------------------------------------------------------------------
        public static string CustomerGroupName = "CustomerGroupName";

        /// <summary>
        /// Used to retrieve the name of a selected customer id.
        /// </summary>
        public static string CustomerId = "CustomerId";

        /// <summary>
        /// Used to retrieve the customer number of a selected customer number.
        /// </summary>
        public static string CustomerNumber = "CustomerNumber";

        /// <summary>
        /// Used to retrieve the entity id of a selected entity id.
        /// </summary>
        public static string EntityId = "EntityId";

        /// <summary>
        /// Used for selecting/managing an institution.
        /// </summary>
        public static string InstitutionName = "InstitutionName";
    }
}
