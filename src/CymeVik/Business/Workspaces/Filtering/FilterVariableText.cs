/*
 * Filter variable for text columns. Values pass through unchanged as strings, except that null and
 * empty strings both become null, so an empty text tests as a null cell in the filter.
 */
using System;

namespace CymeVik.Business.Workspaces.Filtering
{
    public class FilterVariableText : FilterVariable
    {
        internal FilterVariableText(int intervalId, int outputVariableId, string variableName)
            : base(intervalId, outputVariableId, variableName)
        {
        }

        public override Type Type
        {
            get { return typeof (string); }
        }

        public override object GetConvertedValue(int index)
        {
            var value = Values[index];
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return value;
        }
    }
}
