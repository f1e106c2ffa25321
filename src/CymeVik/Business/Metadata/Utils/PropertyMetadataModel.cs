/*
 * Describes one property for serialization in the map built by MetadataUtils. The constructor
 * copies the rule values from a PropertyMetadata and takes the type description and array flag
 * already worked out by the caller.
 */
using Newtonsoft.Json;
using CymeVik.Common.Core.Entities;
using System;

namespace CymeVik.Business.Metadata.Utils
{
    public class PropertyMetadataModel
    {
        public PropertyMetadataModel() { }

        public PropertyMetadataModel(PropertyMetadata metadata, object type, bool isArray)
        {
            this.IgnoreTime = metadata.IgnoreTime;
            this.IsArray = isArray;
            this.Length = metadata.Length;
            this.Name = metadata.Name;
            // A Boolean property is never reported as required, even when its metadata says it is.
            this.Required = metadata.Type != typeof(Boolean) && metadata.IsRequired;
            this.MinValue = metadata.MinValue;
            this.MaxValue = metadata.MaxValue;
            this.Type = type;
        }

        public bool IgnoreTime { get; set; }

        public bool IsArray { get; set; }

        public int? Length { get; set; }

        [JsonConverter(typeof(CymeVik.Common.Core.Entities.JsonNameConverter))]
        public string Name { get; set; }

        public bool Required { get; set; }

        public object MinValue { get; set; }

        public object MaxValue { get; set; }

        /// <summary>
        /// Holds either a type-name string or a nested SortedDictionary of property models. It can
        /// only be set by the constructor, so the parameterless constructor leaves it null.
        /// </summary>
        public object Type { get; private set; }
    }
}
