/*
 * Serializable description of one metadata property, built by MetadataUtils. Type holds either a
 * basic type name string or, for nested metadata, a sorted dictionary of further models.
 */
using Newtonsoft.Json;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata.Utils
{
	public class PropertyMetadataModel
	{
		public bool IgnoreTime { get; set; }
		public bool IsArray { get; set; }
		public int? Length { get; set; }

		[JsonConverter(typeof(JsonNameConverter))]
		public string Name { get; set; }

		public bool Required { get; set; }
		public object MinValue { get; set; }
		public object MaxValue { get; set; }
		public object Type { get; private set; }

		public PropertyMetadataModel()
		{
		}

		public PropertyMetadataModel(PropertyMetadata metadata, object type, bool isArray)
		{
			IgnoreTime = metadata.IgnoreTime;
			IsArray = isArray;
			Length = metadata.Length;
			Name = metadata.Name;
			// Bool properties never report Required, whatever the metadata says.
			Required = metadata.Type != typeof(bool) && metadata.IsRequired;
			MinValue = metadata.MinValue;
			MaxValue = metadata.MaxValue;
			Type = type;
		}
	}
}
