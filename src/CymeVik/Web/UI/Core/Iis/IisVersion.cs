using System;

namespace CymeVik.Web.UI.Core.Iis
{
    /// <summary>
    /// Version of IIS
    /// </summary>
    public enum IisVersion
    {
        /// <summary>
        /// IIS 4
        /// </summary>
        Iis4, 

        /// <summary>
        /// IIS 5
        /// </summary>
        Iis5, 

        /// <summary>
        /// IIS 5.1
        /// </summary>
        Iis51, 

        /// <summary>
        /// IIS 6
        /// </summary>
        Iis6, 

        /// <summary>
        /// IIS 7
        /// </summary>
        Iis7
    }
}
