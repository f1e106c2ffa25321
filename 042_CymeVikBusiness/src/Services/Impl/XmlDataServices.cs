/*
 * Wraps one XML file loaded at construction, offering XPath lookups, element creation under a
 * parent found by path, and saving back to the same file name. Changes stay in memory until Save.
 */
using CymeVik.Common.Core.Utils;
using System.Xml;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Services.Impl
{
  public class XmlDataServices
  {
    private readonly XmlDocument _document;
    private readonly string _xmlFileName;

    public XmlDataServices(string xmlFileName)
    {
      _xmlFileName = xmlFileName;
      _document = XmlUtils.DocumentFromFile(xmlFileName);
    }

    public void Save()
    {
      _document.Save(_xmlFileName);
    }

    public XmlElement CreateElement(string parentPath, string nodeName)
    {
      XmlNode parent = GetElement(parentPath);
      return XmlUtils.CreateElement(_document, parent, nodeName, "");
    }

    public XmlElement GetElement(string path)
    {
      // Throws InvalidCastException when the path selects a non-element node such as an attribute;
      // no match returns null.
      return (XmlElement)_document.SelectSingleNode(path);
    }

    //passed in parameters has to be wrap in {}
    public XmlElement GetElementFormat(string path, params object[] parameters)
    {
      return (XmlElement)_document.SelectSingleNode(string.Format(path, parameters));
    }

    public string GetValue(string path)
    {
      // A path with no match throws NullReferenceException.
      return _document.SelectSingleNode(path).InnerText;
    }
  }
}
