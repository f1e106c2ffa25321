/*
 * Parses a list of strings into doubles, skipping entries that are null, empty or not numeric, and
 * exposes summary statistics over the parsed values as properties. Initialize fills Count, the
 * running min, max and sum, and two copies of the values; every property then computes its result
 * on demand from that state, most of them rounded to 10 decimal places by Round. Properties marked
 * with AggregationMethod are the ones the template processor can look up by name or abbreviation.
 * The median and quartiles sort the second copy in place, so the first copy keeps the input order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CymeVik.Business.Workspaces.Utils
{
    public class DescriptiveStatistics
    {
        private Histogram _histogram;
        private double? _max;
        private double? _min;
        private double? _sum;

        private IList<double> Values { get; set; }   // In case we need to calculate something complex like mode
        private List<double> ValuesForMedian { get; set; }  // Cannot use Values for median since calculating it will modify it anyway.

        /// <summary>
        /// Counts only entries that parsed as numbers, not the length of the input list.
        /// </summary>
        [AggregationMethod("n")]
        public int Count { get; private set; }

        public Histogram Histogram
        {
            get
            {
                if (_histogram == null)
                {
                    // Built on first access and cached. There are at most 15 bins and about one
                    // per two values: 7 values give ceil(3.5) = 4 bins, 40 values give 15, and no
                    // values give 0.
                    int numBins = (int)Math.Min(15, Math.Ceiling(Count / 2.0));
                    _histogram = new Histogram(numBins, this, Values);
                }
                return _histogram;
            }
        }

        // ReSharper disable once InconsistentNaming
        [AggregationMethod()]
        public double? IQR => Q3 - Q1;

        // ReSharper disable once InconsistentNaming
        [AggregationMethod()]
        public double? Kurtosis
        {
            get
            {
                if (Count == 0)
                {
                    return null;
                }

                double countLocal = Count;
                var standardDeviationLocal = StandardDeviation;
                // The denominator contains (n - 3), so fewer than four values, or values that are
                // all equal (zero deviation), yield null instead of dividing by zero.
                if (countLocal < 4 || !standardDeviationLocal.HasValue || standardDeviationLocal == 0)
                {
                    return null;
                }

                var m4 = CalculateM(4);
                var m2 = CalculateM(2);
                // Sample excess kurtosis: since m2 = (n - 1)s², the subtracted part reduces to 3(n
                // - 1)² / ((n - 2)(n - 3)) once divided by the denominator.
                var numerator = countLocal * (countLocal + 1) * m4 - 3 * Math.Pow(m2, 2) * (countLocal - 1);
                var denominator = (countLocal - 1) * (countLocal - 2) * (countLocal - 3) * Math.Pow(standardDeviationLocal.Value, 4);
                return Round(numerator / denominator);
            }
        }

        /// <summary>
        /// Carries no AggregationMethod attribute, so the template lookup does not register it. It
        /// computes the population form m4 / m2² - 3 from central moments averaged over Count; the
        /// deviation check guarantees at least two values before dividing.
        /// </summary>
        public double? KurtosisBad
        {
            get
            {
                var standardDeviationLocal = StandardDeviation;
                if (!standardDeviationLocal.HasValue || standardDeviationLocal == 0)
                {
                    return null;
                }

                var countLocal = Count;
                var m4 = CalculateSumsOf(4) / countLocal;
                var m2 = CalculateSumsOf(2) / countLocal;
                return Round(m4 / Math.Pow(m2, 2) - 3);
            }
        }

        [AggregationMethod()]
        public double? Max => Round(_max);

        /// <summary>
        /// Divides the already rounded Sum; null when nothing parsed.
        /// </summary>
        [AggregationMethod("M", "μ")]
        public double? Mean => Count == 0 ? (double?)null : Round(Sum / Count);

        [AggregationMethod("Med")]
        public double? Median => CalculateMedian(ValuesForMedian);

        [AggregationMethod()]
        public double? Min => Round(_min);

        public string Name { get; }

        /// <summary>
        /// The lower half is indices 0 to Count / 2, exclusive, so an odd count leaves the middle
        /// value out of both halves: with 1, 2, 3, 4, 5, Q1 is the median of 1 and 2, which is 1.5.
        /// </summary>
        [AggregationMethod()]
        public double? Q1 => CalculateMedian(ValuesForMedian, 0, ValuesForMedian.Count / 2);

        [AggregationMethod()]
        public double? Q2 => Median;

        [AggregationMethod()]
        public double? Q3
        {
            get
            {
                // For an odd count the upper half skips the middle value: with 1 to 5 it starts at
                // index 5 / 2 + 1 = 3, giving the median of 4 and 5, which is 4.5.
                var numberOfValuesIsOdd = ValuesForMedian.Count % 2 == 0 ? 0 : 1;
                return CalculateMedian(ValuesForMedian, ValuesForMedian.Count / 2 + numberOfValuesIsOdd);
            }
        }

        /// <summary>
        /// Max and Min are already rounded; null when nothing parsed.
        /// </summary>
        [AggregationMethod()]
        public double? Range => Count == 0 ? (double?)null : Round(Max - Min);

        [AggregationMethod()]
        public double? Skewness
        {
            get
            {
                var standardDeviationLocal = StandardDeviation;
                // The denominator contains (n - 2), so at least three values and a nonzero
                // deviation are needed.
                if (!standardDeviationLocal.HasValue || standardDeviationLocal == 0 || Count < 3)
                {
                    return null;
                }

                double countLocal = Count;
                var m3 = CalculateM(3);
                var powerStandardDeviation = Math.Pow(standardDeviationLocal.Value, 3);
                // Adjusted sample skewness n·Σ(x - mean)³ / ((n - 1)(n - 2)s³), using the rounded
                // standard deviation.
                var numerator = m3 * countLocal;
                var denominator = (countLocal - 1) * (countLocal - 2) * powerStandardDeviation;
                return Round(numerator / denominator);
            }
        }

        [AggregationMethod("SD")]
        public double? StandardDeviation
        {
            get
            {
                var variance = Variance;
                // Square root of the already rounded variance, rounded again; null whenever
                // Variance is, that is, below two values.
                return variance.HasValue ? Round(Math.Sqrt(variance.Value)) : null;
            }
        }

        [AggregationMethod()]
        public double? Sum => Round(_sum);

        // ReSharper disable once InconsistentNaming
        [AggregationMethod("Var")]
        public double? Variance => Count < 2 ? (double?)null : Round(CalculateSumsOf(2) / (Count - 1));

        /// <summary>
        /// Values are turned into current-culture strings so they go through the same parsing and
        /// skipping as string input.
        /// </summary>
        public DescriptiveStatistics(double[] values)
        {
            var valuesAsStrings = new List<string>();
            foreach (var value in values)
            {
                valuesAsStrings.Add(value.ToString(CultureInfo.CurrentCulture));
            }
            Initialize(valuesAsStrings);
        }

        public DescriptiveStatistics(IList<string> input)
        {
            Initialize(input);
        }

        public DescriptiveStatistics(string name, IList<string> input)
        {
            Name = name;
            Initialize(input);
        }

        /// <summary>
        /// Returns the sum, not the mean, of (value - Mean)^power over the parsed values. It reads
        /// Mean.Value, so it needs Count &gt; 0, which Kurtosis and Skewness ensure through their
        /// count and deviation checks.
        /// </summary>
        private double CalculateM(int power)
        {
            var mean = Mean.Value;

            double sum = 0;
            foreach (var value in Values)
            {
                sum += Math.Pow((value - mean), power);
            }
            return sum;
        }

        /// <summary>
        /// Median of the slice [start, end), where end = -1 means the end of the list. The whole
        /// list is sorted in place first, so the slice comes from sorted order; an empty slice
        /// returns null before any sort. Example: 3, 1, 2, 4 sorts to 1, 2, 3, 4, n = 4, middle =
        /// 2, result (2 + 3) / 2 = 2.5.
        /// </summary>
        internal double? CalculateMedian(List<double> array, int start = 0, int end = -1)
        {
            end = end == -1 ? array.Count : end;
            var n = end - start; // Total number of elements in the view we'll look at.
            if (n == 0)
            {
                return null;
            }

            array.Sort();
            var middle = start + n / 2;

            // If there's an even number of values then there isn't an exact middle so we'll have to estimate it.
            if (n % 2 == 0)
            {
                return (array[middle - 1] + array[middle]) / 2;
            }
            return Round(array[middle]);
        }

        /// <summary>
        /// Same sum as CalculateM with each term divided by divisor first. Variance relies on the
        /// default divisor of 1 and divides the total by Count - 1 itself.
        /// </summary>
        private double CalculateSumsOf(int power, double divisor = 1)
        {
            var mean = Mean.Value;

            double sum = 0;
            foreach (var value in Values)
            {
                sum += Math.Pow((value - mean), power) / divisor;
            }
            return sum;
        }

        /// <summary>
        /// Min and max start as null and sum as 0, so empty input gives a Sum of 0 but null Min,
        /// Max and Mean. Count is only ever incremented, and each constructor calls this exactly
        /// once.
        /// </summary>
        private void Initialize(IList<string> input)
        {
            _min = null;
            _max = null;
            _sum = 0;
            Values = new List<double>(input.Count);
            ValuesForMedian = new List<double>(input.Count);
            for (var i = 0; i < input.Count; i++)
            {
                if (input[i] == null) continue;

                string data = input[i];
                if (String.IsNullOrEmpty(data))  //Make sure not empty before we log the number
                    continue;

                double value;
                try
                {
                    // Double.Parse uses the current culture, as does the double[] constructor
                    // when it formats its values, so the two agree under any culture.
                    value = Double.Parse(data);
                }
                catch (Exception)
                {
                    continue; //For now just skip non-numerics
                }

                if (_min == null || value < _min)
                {
                    _min = value;
                }

                if (_max == null || value > _max)
                {
                    _max = value;
                }
                _sum += value;
                Count++;
                Values.Add(value);
                ValuesForMedian.Add(value);
            }
        }

        /// <summary>
        /// Index of the middle element of the inclusive range startIndex..endIndex, taking the
        /// lower one for an even size: 0..4 gives 2, 0..3 gives 1.
        /// </summary>
        internal static int MedianIndex(int startIndex, int endIndex)
        {
            return ((endIndex - startIndex + 1 + 1) / 2) - 1 + startIndex;
        }

        /// <summary>
        /// Rounds to 10 decimal places and passes null through unchanged.
        /// </summary>
        static double? Round(double? value)
        {
            if (!value.HasValue)
            {
                return null;
            }
            return Math.Round(value.Value, 10);
        }

    }
}
