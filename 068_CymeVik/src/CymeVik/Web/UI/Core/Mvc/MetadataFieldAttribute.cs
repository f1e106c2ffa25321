using System;

namespace CymeVik.Web.UI.Core.Mvc
{
    // Set this on properties to specify what metadata fields it maps to, even if every aspect of the client name and the metadata name are the same
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class MetadataFieldAttribute : Attribute
    {
        /// <summary>
        /// The name is stored as given, with no validation.
        /// </summary>
        public MetadataFieldAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
