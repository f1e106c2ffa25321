/*
 * Rewrites the WCF services section of web.config from a template in services.config chosen by
 * security mode.
 */
using System.Web;
using System.Xml;
using System.Web.Compilation;

namespace CymeVik.Web.UI.Core
{
    public static class WebConfigUtils
    {
        #region Methods (1) 

        // Public Methods (1) 

        public static void SetServiceType(WebApplicationSecurityMode securityMode)
        {
            string webConfigPath = HttpContext.Current.Server.MapPath("~/web.config");
            // The element name is the enum member name in lower case. For example, a member named
            // Abc yields //abc, matching the first such element anywhere in services.config.
            string serviceConfig  = "//" + securityMode.ToString().ToLower();
            string servicesPath = HttpContext.Current.Server.MapPath("~/services.config");

            XmlDocument webConfig = new XmlDocument();
            webConfig.Load(webConfigPath);
            XmlNode serviceNode = webConfig.SelectSingleNode("//system.serviceModel/services");
            // Clears the existing service entries and attributes before the template children are
            // copied in. A missing section or template element makes these calls throw
            // NullReferenceException.
            serviceNode.RemoveAll();
            XmlDocument config = new XmlDocument();
            config.Load(servicesPath);
            XmlNode node = config.SelectSingleNode(serviceConfig);
            XmlNode importedNode;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // ImportNode with a deep copy is needed because nodes from another XmlDocument
                // cannot be appended directly.
                importedNode = webConfig.ImportNode(childNode, true);
                serviceNode.AppendChild(importedNode);
            }
            // Saving web.config normally makes ASP.NET restart the application.
            webConfig.Save(webConfigPath);
        }

        #endregion Methods 
    }
}
