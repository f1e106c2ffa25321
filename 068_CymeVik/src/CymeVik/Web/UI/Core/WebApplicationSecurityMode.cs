namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Numbers are fixed explicitly; Both is 3, which equals Http | Https if the values are
    /// combined as bits.
    /// </summary>
    public enum WebApplicationSecurityMode
    {
        /// <summary>
        /// Indicates that it is not initialized
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Indicates HTTP which is insecure
        /// </summary>
        Http = 1,
        /// <summary>
        /// Indicates HTTPS (Secure Sockets Layer) which is secure.
        /// </summary>
        Https = 2,
        /// <summary>
        /// Indicates both HTTP and HTTPS
        /// </summary>
        Both = 3
    }
}
