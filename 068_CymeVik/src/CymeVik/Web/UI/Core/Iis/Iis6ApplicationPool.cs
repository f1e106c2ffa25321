namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// Defines an IIS application pool abstraction
    /// </summary>
    public class Iis6ApplicationPool : IIisApplicationPool
    {
        /// <summary>
        /// Plain settable name; nothing ties it to a pool on the server.
        /// </summary>
        public string Name
        {
            get;
            set;
        }
    }
}
