/*
 * Wraps one XML file loaded at construction: callers query and add elements by XPath in memory,
 * and Save writes the whole document back to the same file name.
 */
using System.Xml;
using CymeVik.Common.Core.Utils;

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
			var parent = GetElement(parentPath);
			return XmlUtils.CreateElement(_document, parent, nodeName, "");
		}

		public XmlElement GetElement(string path)
		{
			return (XmlElement)_document.SelectSingleNode(path);
		}

		public XmlElement GetElementFormat(string path, params object[] parameters)
		{
			// The path is a string.Format pattern, so any literal braces in the XPath must be
			// doubled.
			return (XmlElement)_document.SelectSingleNode(string.Format(path, parameters));
		}

		public string GetValue(string path)
		{
			// SelectSingleNode returns null when nothing matches, so a missing path throws
			// NullReferenceException here. GetElement instead returns null for a missing path, and
			// throws InvalidCastException when the match is not an element.
			return _document.SelectSingleNode(path).InnerText;
		}
	}
}
