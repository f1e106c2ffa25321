/*
 * Filter variable for date columns with DateTime as the DataTable column type. Each raw string is
 * parsed with DateUtils.Parse, while null or empty strings become null so the row cell stays
 * empty.
 */
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Filtering
{
    public class FilterVariableDateTime : FilterVariable
    {
        internal FilterVariableDateTime(int intervalId, int outputVariableId, string variableName)
            : base(intervalId, outputVariableId, variableName)
        {
        }

        public override Type Type
        {
            get { return typeof (DateTime); }
        }

        public override object GetConvertedValue(int index)
        {
            var value = Values[index];
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return DateUtils.Parse(value);
        }
    }
}
