/*
 * Shared base for statistical-package exporters that caches column attributes by column index and
 * picks field sizes for text variables.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSets.Export.Exporter {
	public abstract class StatPackageExporterBase {
		private readonly IDictionary<int, SpssColumnAttributesValue> _columnAttributes = new Dictionary<int, SpssColumnAttributesValue>();

		/// <summary>
		/// The first request for an index loads the attributes from the metadata; later requests
		/// return the cached object, keyed by index alone.
		/// </summary>
		protected SpssColumnAttributesValue GetColumnAttributesValue(DataSetCrossTabData data, int columnIndex) {
			SpssColumnAttributesValue attributes;
			if (!_columnAttributes.TryGetValue(columnIndex, out attributes)) {
				attributes = data.MetaData.GetColumnDataAttributes(columnIndex);
				_columnAttributes.Add(columnIndex, attributes);
			}
			return attributes;
		}

		/// <summary>
		/// A field size of 0 means none was set, so the given maximum applies; for example, 0 with
		/// 255 gives 255.
		/// </summary>
		protected static int GetFieldSizeForTextVariable(SpssColumnAttributesValue columnAttributes, int maxTextLength) {
			return columnAttributes.FieldSize != 0 ? columnAttributes.FieldSize : maxTextLength;
		}
	}
}
