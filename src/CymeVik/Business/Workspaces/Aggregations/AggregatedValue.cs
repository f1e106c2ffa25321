using System.Globalization;

namespace CymeVik.Business.Workspaces.Aggregations
{
    public class AggregatedValueCustom : AggregatedValue
    {
        private readonly string _formattedValue;

        private AggregatedValueCustom(string formattedValue)
        {
            _formattedValue = formattedValue;
        }

        public static AggregatedValue Create(string value)
        {
            return new AggregatedValueCustom(value);
        }

        public override string FormattedValue()
        {
            return _formattedValue;
        }
    }

    public class AggregatedValue
    {
        // Would love to store a data type flag here so that numbers could be aggregated further if needed, but not sure it's a priority right now.
        public double Value;
        public int DecimalPoints;

        /// <summary>
        /// A null statistic becomes a null entry instead of a value.
        /// </summary>
        public static AggregatedValue Create(double? value, int decimalPoints)
        {
            return value == null
                ? null
                : new AggregatedValue {Value = (double) value, DecimalPoints = decimalPoints};
        }

        public virtual string FormattedValue()
        {
            // "N" adds group separators; only the digit count is set, so every other setting comes
            // from a fresh NumberFormatInfo.
            return Value.ToString("N", new NumberFormatInfo {NumberDecimalDigits = DecimalPoints});
        }
    }
}
