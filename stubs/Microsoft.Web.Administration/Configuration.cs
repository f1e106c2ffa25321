// Stand-in for Microsoft.Web.Administration (IIS 7+ administration): configuration sections,
// elements, collections and attributes, kept in memory. Written for this project from the calls its
// code makes; it is not the vendor's code.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class Configuration
    {
        private readonly Dictionary<string, ConfigurationSection> _sections = new Dictionary<string, ConfigurationSection>();

        internal Configuration()
        {
        }

        /// <summary>The section at the path, such as "system.webServer/staticContent"; the same object each time.</summary>
        public ConfigurationSection GetSection(string sectionPath)
        {
            ConfigurationSection section;
            if (!_sections.TryGetValue(sectionPath, out section))
            {
                section = new ConfigurationSection();
                _sections.Add(sectionPath, section);
            }
            return section;
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection()
        {
        }
    }

    /// <summary>An element: named attributes and a collection of child elements.</summary>
    public class ConfigurationElement
    {
        private readonly ConfigurationAttributeCollection _attributes = new ConfigurationAttributeCollection();
        private ConfigurationElementCollection _collection;

        internal ConfigurationElement()
        {
        }

        public ConfigurationAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>The element's child elements (a collection returns itself).</summary>
        public virtual ConfigurationElementCollection GetCollection()
        {
            return _collection ?? (_collection = new ConfigurationElementCollection());
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            _attributes[attributeName].Value = value;
        }
    }

    public class ConfigurationElementCollection : ConfigurationElement, IEnumerable<ConfigurationElement>
    {
        private readonly List<ConfigurationElement> _elements = new List<ConfigurationElement>();

        internal ConfigurationElementCollection()
        {
        }

        public override ConfigurationElementCollection GetCollection()
        {
            return this;
        }

        /// <summary>A new element, not yet in the collection, for the given element name (such as "mimeMap").</summary>
        public ConfigurationElement CreateElement(string elementTagName)
        {
            return new ConfigurationElement();
        }

        public void Add(ConfigurationElement element)
        {
            _elements.Add(element);
        }

        public IEnumerator<ConfigurationElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationAttributeCollection
    {
        private readonly Dictionary<string, ConfigurationAttribute> _attributes = new Dictionary<string, ConfigurationAttribute>();

        internal ConfigurationAttributeCollection()
        {
        }

        /// <summary>The attribute of that name; one not set yet has a null value.</summary>
        public ConfigurationAttribute this[string name]
        {
            get
            {
                ConfigurationAttribute attribute;
                if (!_attributes.TryGetValue(name, out attribute))
                {
                    attribute = new ConfigurationAttribute();
                    _attributes.Add(name, attribute);
                }
                return attribute;
            }
        }
    }

    public class ConfigurationAttribute
    {
        internal ConfigurationAttribute()
        {
        }

        public object Value { get; set; }
    }
}
