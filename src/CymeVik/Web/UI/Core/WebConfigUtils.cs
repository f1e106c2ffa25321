/*
 * Replaces the children of web.config's system.serviceModel services element with copies of the
 * block from services.config that matches a security mode, then saves web.config in place.
 */
using System;
using System.Xml;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Core
{
    public static class WebConfigUtils
    {
        public static void SetServiceType(WebApplicationSecurityMode securityMode)
        {
            string pathToWebConfig = System.Web.HttpContext.Current.Server.MapPath("~/web.config");
            // Selects the first element anywhere in services.config that is named after the
            // lower-cased mode.
            string xpathToSettings = "//" + securityMode.ToString().ToLower();
            string pathToServicesConfig = System.Web.HttpContext.Current.Server.MapPath("~/services.config");

            XmlDocument webConfig = new XmlDocument();
            webConfig.Load(pathToWebConfig);

            XmlNode oldServicesNode = webConfig.SelectSingleNode("//system.serviceModel/services");
            // RemoveAll strips the services element's attributes as well as its children.
            oldServicesNode.RemoveAll();

            XmlDocument servicesConfig = new XmlDocument();
            servicesConfig.Load(pathToServicesConfig);

            foreach (XmlNode newChild in servicesConfig.SelectSingleNode(xpathToSettings).ChildNodes)
            {
                XmlNode newNode = webConfig.ImportNode(newChild, true);
                oldServicesNode.AppendChild(newNode);
            }

            webConfig.Save(pathToWebConfig);
        }
    }
}
