/*
 * Reads and edits a web.config file as an XML document. When no file path has been set, reads fall
 * back to the running application's configuration. SetPathToWebConfig loads the document that all
 * the XPath lookups query, so it must be called before any timeout or compilation property, or any
 * write, uses _document. Every change is written straight back to disk by Save. Application
 * settings are add elements under configuration/appSettings, matched by their key attribute. The
 * compilation, forms authentication and session state values are attributes on fixed nodes.
 */
using System;
using System.Data.SqlTypes;
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Configuration
{
    public class WebConfigManager
    {
        private string _webConfigFile;
        private XmlDocument _document;
        private string APP_SETTINGS = @"configuration/appSettings";
        private const string COMPILATION = @"configuration/system.web/compilation";
        private const string FORMS_AUTHENTICATION = @"configuration/system.web/authentication/forms";
        private const string SESSION_STATE = @"configuration/system.web/sessionState";

        protected bool IsWebConfigFileNull
        {
            get { return _webConfigFile == null; }
        }

        protected WebConfigManager()
        {
        }

        public void SetPathToWebConfig(string webConfigPath)
        {
            // The argument is the application folder; a backslash and web.config are appended to
            // it.
            _webConfigFile = webConfigPath + @"\web.config";

            _document = new XmlDocument();
            // With a null XmlResolver, loading does not fetch external resources such as DTDs that
            // the file references.
            _document.XmlResolver = null;
            _document.Load(_webConfigFile);
        }

        protected string GetApplicationSettingString(string key)
        {
            // With no file loaded, the value comes from the running process's appSettings, which
            // gives null for an absent key. The file-based path below gives an empty string
            // instead.
            if (_webConfigFile == null)
            {
                return System.Configuration.ConfigurationSettings.AppSettings[key];
            }
        
            XmlAttribute attribute = GetApplicationSettingAttribute(key);

            if (attribute == null)
            {
                return string.Empty;
            }

            return attribute.Value;
        }

        protected void SetApplicationSetting(string key, string value)
        {
            // Writes need a loaded file; the running application's own settings are never edited.
            if (_webConfigFile == null)
            {
                throw new CodeException("Changing web.config of a running web app is not allowed");
            }

            // A missing key reads as an empty string, so setting an absent key to "" counts as
            // already set and nothing is written.
            string currentValue = GetApplicationSettingString(key);

            // Do nothing if the setting already has the correct value
            if (currentValue == value)
            {
                return;
            }

            // Remove the applcation setting if the value is null.
            if (value == null)
            {
                RemoveApplicationSetting(key);
                Save();
                return;
            }

            XmlAttribute attribute = GetApplicationSettingAttribute(key);

            if (attribute == null)
            {
                // CreateNewElement needs the configuration/appSettings node to exist already.
                XmlElement newElement = CreateNewElement(APP_SETTINGS, "add");

                newElement.SetAttribute("key", key);
                newElement.SetAttribute("value", value);	

                Save();
                return;
            }
            else
            {
                // Only the first add element with a matching key is changed.
                attribute.Value = value;
                Save();
            }
        }

        /// <summary>
        /// Sets whether or not the web application is compiled in debug mode.
        /// Note that this only works through the web.config of the deployed web application, not the running application.
        /// </summary>
        public bool PageCompilation
        {
            // Needs an existing compilation element; a missing debug attribute is added and the
            // value is written as "true" or "false".
            set
            {
                XmlNode node = GetSingleNode(COMPILATION);
                XmlAttribute attribute = node.Attributes["debug"];
                if (attribute == null)
                {
                    attribute = _document.CreateAttribute("debug");
                    node.Attributes.Append(attribute);
                }

                attribute.Value = value.ToString().ToLower();
                Save();
            }
        }

        public SqlInt32 FormsAuthenticationTimeOut
        {
            get
            {
                // The forms node must exist. A missing timeout attribute yields SqlInt32.Null, and
                // a non-numeric value makes Parse throw.
                XmlNode node = GetSingleNode(FORMS_AUTHENTICATION);
                XmlAttribute attribute = node.Attributes["timeout"];
                            
                if (attribute != null)
                {
                    return SqlInt32.Parse(attribute.Value);
                }
                else
	            {
        	        return SqlInt32.Null;
	            }
            }
            // Needs an existing timeout attribute to set a value; a null SqlInt32 removes the
            // attribute.
            set
            {
                XmlNode node = GetSingleNode(FORMS_AUTHENTICATION);
                XmlAttribute attribute = node.Attributes["timeout"];

                if (value.IsNull)
                {
                    node.Attributes.RemoveNamedItem("timeout");
                    Save();
                    return;
                }

                // SqlInt32.ToString writes the plain number; for example, 30 is stored as "30".
                attribute.Value = value.ToString();
                Save();
            }
        }

        public SqlInt32 SessionStateTimeOut
        {
            get
            {
                // Follows the same pattern as the forms authentication timeout, but on the
                // sessionState node.
                XmlNode node = GetSingleNode(SESSION_STATE);
                XmlAttribute attribute = node.Attributes["timeout"];

                if (attribute != null)
                {
                    return SqlInt32.Parse(attribute.Value);
                }
                else
                {
                    return SqlInt32.Null;
                }
            }
            // As with FormsAuthenticationTimeOut, a value can be set only when the attribute
            // already exists, and a null value removes it.
            set
            {
                XmlNode node = GetSingleNode(SESSION_STATE);
                XmlAttribute attribute = node.Attributes["timeout"];

                if (value.IsNull)
                {
                    node.Attributes.RemoveNamedItem("timeout");
                    Save();
                    return;
                }

                attribute.Value = value.ToString();
                Save();
            }
        }

        private void Save()
        {
            _document.Save(_webConfigFile);
        }

        private XmlNode GetApplicationSettingXmlNode(string settingName)
        {
            // Returns the first add element, in document order, whose key equals the name exactly
            // and case-sensitively, or null when none does.
            XmlNodeList settings = _document.SelectNodes("configuration/appSettings/add");
            foreach (XmlNode setting in settings)
            {
                XmlAttribute keyAttribute = setting.Attributes["key"];

                if (keyAttribute.Value == settingName)
                {
                    return setting;
                }

            }

            return null;
        }

        private XmlAttribute GetApplicationSettingAttribute(string settingName)
        {
            XmlNode node = GetApplicationSettingXmlNode(settingName);

            if (node != null)
            {
                // A matching add element with no value attribute also yields null, so
                // GetApplicationSettingString returns an empty string for it.
                return node.Attributes["value"];
            }

            return null;
        }
	
        private XmlNode GetSingleNode(string settingName)
        {
            // The path is an XPath from the document root; the result is null when no node
            // matches.
            return _document.SelectSingleNode(settingName);
        }

        private XmlElement CreateNewElement(string parentName, string elementName)
        {
            XmlNode parent = _document.SelectSingleNode(parentName);
            XmlElement newElement = _document.CreateElement(elementName);

            parent.AppendChild(newElement);

            return newElement;
        }

        private void RemoveApplicationSetting(string name)
        {
            XmlNode node = GetApplicationSettingXmlNode(name);

            if (node != null)
            {
                // Removes the whole add element, not just its value.
                node.ParentNode.RemoveChild(node);
            }

            // Saves even when no element was found to remove.
            Save();
        }
    }
}
