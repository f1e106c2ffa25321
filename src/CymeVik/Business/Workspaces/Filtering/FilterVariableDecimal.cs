/*
 * Filter variable for numeric columns, stored as double. Each raw string is parsed with
 * NumberStyles.Float under the current culture, and null or empty strings become null cells.
 */
using System;
using System.Globalization;

namespace CymeVik.Business.Workspaces.Filtering
{
    public class FilterVariableDecimal : FilterVariable
    {
        internal FilterVariableDecimal(int intervalId, int outputVariableId, string variableName)
            : base(intervalId, outputVariableId, variableName)
        {
        }

        public override Type Type
        {
            get { return typeof (Double); }
        }

        public override object GetConvertedValue(int index)
        {
            var value = Values[index];
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return double.Parse(value, NumberStyles.Float);
        }
    }
}
