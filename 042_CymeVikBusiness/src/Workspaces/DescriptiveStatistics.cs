/*
 * Computes summary statistics over numbers that arrive as strings, or as doubles turned into
 * strings. Initialize parses each entry once, drops null, empty and unparseable ones, and records
 * count, sum, min and max. Every other measure is recomputed on each read from Values and Average
 * and rounded to _numberOfDecimalPlaces, which is ten unless a constructor sets it. The histogram
 * is built on first use and cached. VariableDescriptiveStatistics adds the output variable,
 * display order and optional interval that the values belong to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common;
using CymeVik.Business.Core;
using CymeVik.Business.DataSets.Export;

namespace CymeVik.Business.Workspaces
{
    public class DescriptiveStatistics
    {
        public double? Average
        {
            get
            {
                if ( Count == 0 ) return null;

                return Round( Sum / Count );
            }
        }

        public int Count
        {
            get { return _count; }
        }

        public Histogram Histogram
        {
            get
            {
                if ( _histogram == null )
                {
                    // Adaptive set number of bars.
                    int barCount = ( int ) Math.Min( 15, Math.Ceiling( Count / 2.0 ) );
                    _histogram = new Histogram( barCount, this, Values );
                }

                return _histogram;
            }
        }

        public double? Kurtosis
        {
            get
            {
                if ( Count == 0 ) return null;

                double n = Count;
                double? s = StandardDeviation;

                // With fewer than four values the (n - 3) factor in the denominator would be zero,
                // and a zero or missing standard deviation would also divide by zero, so all of
                // these cases return null.
                if ( n < 4 || s == null || s == 0 ) return null;

                // m4 and m2 are sums, not averages, of the fourth and second powers of deviations
                // from the mean; s is the already rounded standard deviation.
                double m4 = CalculateM( 4 );
                double m2 = CalculateM( 2 );
                double numerator = n * ( n + 1 ) * m4 - 3 * Math.Pow( m2, 2 ) * ( n - 1 );
                double denominator = ( n - 1 ) * ( n - 2 ) * ( n - 3 ) * Math.Pow( s.Value, 4 );

                double value = numerator / denominator;

                return Round( value );
            }
        }
        
        /// <summary>
        /// Can't get this to work. Use Kurtosis instead.
        /// </summary>
        /// <returns>Bad kurtosis. Don't use it!</returns>
        public double? KurtosisBad
        {
            get
            {
                var s = StandardDeviation;
                int n = Count;

                if ( s == null || s == 0 ) return null;

                // Divides the central power sums by n, unlike Variance, which divides by n - 1.
                var s4 = CalculateSumsOf( 4 ) / n;

                var s2 = CalculateSumsOf( 2 ) / n;
                var bad = s4 / Math.Pow( s2, 2 ) - 3;

                return Round( bad );
            }
        }
        
        public double? Max
        {
            get { return Round( this._max ); }
        }

        public double? Min
        {
            get { return Round( this._min ); }
        }
        
        public string Name
        {
            get { return _name; }
        }
        
        public double? Range
        {
            get
            {
                if ( Count == 0 ) return null;

                // Uses the rounded Max and Min, so the difference is rounded again.
                return Round( Max - Min );
            }
        }

        public double? Skewness
        {
            get
            {
                var stdDev = StandardDeviation;

                // With fewer than three values the (n - 2) factor in the denominator would be
                // zero; a zero deviation is rejected for the same reason.
                if ( stdDev == null || stdDev == 0 || Count < 3 ) return null;

                var m3 = CalculateM( 3 );
                double n = Count;

                var right = Math.Pow( stdDev.Value, 3 );
                var left = m3 * n;
                var bottom = ( n - 1 ) * ( n - 2 ) * right;

                var skewness = left / bottom;

                return Round( skewness );
            }
        }
        
        /// <summary>
        /// Null whenever Variance is null, that is, with fewer than two values. The square root is
        /// taken of the already rounded variance.
        /// </summary>
        public double? StandardDeviation
        {
            get
            {
                var variance = Variance;
                if ( variance == null ) return null;

                return Round( Math.Sqrt( Variance.Value ) );
            }
        }

        /// <summary>
        /// _sum starts at 0, so an empty set reports a Sum of 0 while Min, Max and Average are
        /// null.
        /// </summary>
        public double? Sum
        {
            get { return Round( this._sum ); }
        }

        public ICollection<double> Values { get; private set; }

        public double? Variance
        {
            get
            {
                // Sample variance: the squared deviations are summed and divided by n - 1, so at
                // least two values are needed. For 2, 4 and 6 the mean is 4, the sum is 8 and the
                // variance is 4.
                if ( Count < 2 ) return null;

                var power = 2;
                double s2 = CalculateSumsOf( power );

                return Round( s2 / ( Count - 1 ) );
            }
        }

        public DescriptiveStatistics( double[] values )
        {
            var stringValues = new List<string>();

            foreach ( var v in values )
            {
                var value = (double)v;
                stringValues.Add( value.ToString() );
            }

            // Each double goes through ToString and is parsed back in Initialize, so this path
            // gets the same filtering as string input.
            Initialize( stringValues );
        }
               
        public DescriptiveStatistics( int numberOfDecimalPlaces, double[] values )
            : this( values )
        {
            // This runs after the chained constructor has already parsed the values, which works
            // because rounding happens only when a property is read.
            this._numberOfDecimalPlaces = numberOfDecimalPlaces;
        }

        public DescriptiveStatistics( IList<string> input )
        {
            Initialize( input.ToList() ); // Force query evaluation.
        }

        public DescriptiveStatistics( string name, IList<string> input )
        {
            this._name = name;
            Initialize( input.ToList() ); // Force query evaluation.
        }

        /// <summary>
        /// Needs at least one value, because Average.Value throws on an empty set; every caller
        /// checks Count or StandardDeviation first. The mean used here is the rounded Average.
        /// </summary>
        private double CalculateM( int power )
        {
            var average = Average.Value;

            double sum = 0;
            foreach ( var value in Values )
            {
                var v = (double)value;
                sum += Math.Pow( v - average, power );
            }

            return sum;
        }

        private double CalculateSumsOf( int power )
        {
            return CalculateSumsOf( power, 1 );
        }

        /// <summary>
        /// With a divisor of 1 this gives the same result as CalculateM; a larger divisor scales
        /// each term before it is summed.
        /// </summary>
        private double CalculateSumsOf( int power, double divisor )
        {
            var average = Average.Value;

            double sum = 0;
            foreach ( var value in Values )
            {
                var v = (double)value;
                sum += Math.Pow( v - average, power ) / divisor;
            }

            return sum;
        }

        private int _count;
        private Histogram _histogram;
        private double? _max;
        private double? _min;
        private readonly string _name;
        private double? _sum;
        private readonly int _numberOfDecimalPlaces = 10;

        private void Initialize( IList<string> input )
        {
            this._min = null;
            this._max = null;
            this._sum = 0;
            Values = new List<double>();

            for ( var index = 0; index < input.Count; index++ )
            {
                // Null, empty and unparseable entries are skipped without being counted, so Count
                // can be smaller than the input size.
                if ( input[index] == null ) continue;

                var v = input[index];
                if ( String.IsNullOrEmpty( v ) ) continue;

                double value;
                try
                {
                    // Parses with the current culture. Any failure is swallowed and the entry is
                    // dropped.
                    value = double.Parse( v );
                }
                catch ( Exception )
                {
                    continue;
                }

                // The HasValue checks let the first kept value seed both bounds.
                if ( !this._min.HasValue || value < this._min ) this._min = value;
                if ( !this._max.HasValue || value > this._max ) this._max = value;

                this._sum += value;
                this._count++;

                Values.Add( value );
            }
        }

        /// <summary>
        /// Null passes straight through, which is how empty-set results such as Min and Max come
        /// out as null.
        /// </summary>
        private double? Round( double? value )
        {
            if ( value == null ) return null;
            return Math.Round( value.Value, this._numberOfDecimalPlaces );
        }
    }

    #region VariableDescriptiveStatistics class:

    /// <summary>
    /// When built by the constructor without an interval, IntervalId and SecondsFromBaseline are
    /// null and IntervalName is empty.
    /// </summary>
    public class VariableDescriptiveStatistics : DescriptiveStatistics
    {
        public int DisplayOrder { get; private set; }

        public int? IntervalId
        {
            get
            {
                if ( _interval == null ) return null;
                return _interval.IntervalId;
            }
        }

        public string IntervalName
        {
            get
            {
                if ( _interval == null ) return "";
                return _interval.IntervalName;
            }
        }

        public long? SecondsFromBaseline
        {
            get
            {
                if ( _interval == null ) return null;
                return _interval.SecondsFromBaseline;
            }
        }

        public int OutputVariableId
        {
            get { return _outputVariableId; }
        }

        public string VariableName
        {
            get { return _variableName; }
        }

        public VariableDescriptiveStatistics( int outputVariableId, int displayOrder, string variableName, IList<string> values )
            : base( variableName, values )
        {
            this._outputVariableId = outputVariableId;
            DisplayOrder = displayOrder;

            this._variableName = variableName;
        }

        public VariableDescriptiveStatistics( int outputVariableId, int displayOrder, string variableName, ExportMetaDataIntervalRecord interval, IList<string> values )
            : base( variableName, values )
        {
            this._outputVariableId = outputVariableId;
            DisplayOrder = displayOrder;

            this._variableName = variableName;
            this._interval = interval;
        }

        private readonly ExportMetaDataIntervalRecord _interval;
        private readonly int _outputVariableId;
        private readonly string _variableName;

    }

    #endregion
}
