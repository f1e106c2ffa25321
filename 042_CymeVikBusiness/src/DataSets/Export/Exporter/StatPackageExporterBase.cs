using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public abstract class StatPackageExporterBase
    {
        private readonly IDictionary<int, SpssColumnAttributesValue> _columnAttributes = new Dictionary<int, SpssColumnAttributesValue>();

        /// <summary>
        /// Caches column attributes per column index for the exporter's lifetime. This assumes one
        /// exporter instance serves a single data set's metadata.
        /// </summary>
        protected SpssColumnAttributesValue GetColumnAttributesValue(DataSetCrossTabData data, int columnIndex)
        {
            SpssColumnAttributesValue columnAttributes;
            if (!_columnAttributes.TryGetValue(columnIndex, out columnAttributes))
            {
                columnAttributes = data.MetaData.GetColumnDataAttributes(columnIndex);
                _columnAttributes.Add(columnIndex, columnAttributes);
            }
            return columnAttributes;
        }

        /// <summary>
        /// A non-zero field size from the column attributes always wins. Otherwise the caller's
        /// limit is used, 255 for SAS.
        /// </summary>
        protected static int GetFieldSizeForTextVariable(SpssColumnAttributesValue columnAttributes, int maxTextLength)
        {
            if (columnAttributes.FieldSize != 0 )
            {
                return columnAttributes.FieldSize;
            }

            //HACK, SPSS had immense problems with text variables
            //of more than 255 chars.  SAS currently is doing well with
            // chars these strings, but if performance suffers, go back to 
            //255.
            return maxTextLength;
        }
    }
}
