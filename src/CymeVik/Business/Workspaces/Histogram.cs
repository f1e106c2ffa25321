/*
 * Builds equal-width bins spanning the minimum to maximum taken from the given descriptive
 * statistics, then counts the values into them. The constructor copies the values and calls
 * Initialize, which creates the bins, sorts the values and walks both in one pass, adding one to a
 * bin's Value per value placed. HistogramBin keeps its two edges and that count.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces.Utils;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces
{
    public class Histogram
    {
        readonly DescriptiveStatistics _descriptiveStatistics;
        readonly int _numberOfBins;
        readonly List<double> _values; 

        public IList<HistogramBin> Bins { get; private set; }

        public DescriptiveStatistics DescriptiveStatistics
        {
            get { return _descriptiveStatistics; }
        }

        #region Constructor
        public Histogram(int numberOfBins, DescriptiveStatistics descriptiveStatistics, ICollection<double> values)
        {
            _numberOfBins = numberOfBins;
            _descriptiveStatistics = descriptiveStatistics;
            // ToList makes a new list, so the Sort below does not reorder the caller's collection.
            _values = values.ToList();

            Initialize();
        }
        #endregion

        private void Initialize()
        {
            // With no Range, Bins is left null rather than empty.
            if (!_descriptiveStatistics.Range.HasValue)
            {
                return;
            }

            // For example, Min 0, Range 10 and 4 bins give a width of 2.5 and edges 0, 2.5, 5,
            // 7.5, 10.
            var binWidth = _descriptiveStatistics.Range.Value / _numberOfBins;
            var bins = new List<HistogramBin>();
            var start = _descriptiveStatistics.Min.Value;
            for (int i = 0; i < _numberOfBins; i++)
            {

                // Each edge comes from the same start + k * binWidth expression, so a bin's Stop
                // and the next bin's Start are identical values.
                bins.Add(new HistogramBin(start + i * binWidth, start + (i + 1) * binWidth));
            }

            // Sorting is what lets the loop below move only forward through the bins.
            _values.Sort();

            
            var idx = 0;
            foreach (var value in _values)
            {
                // Values are sorted, so bins are walked once from left to right; a value equal to
                // a shared edge goes to the lower bin, because IsInRange includes both ends. A value
                // that rounding leaves above the last bin goes into the last bin.
                while (idx < bins.Count - 1 && !bins[idx].IsInRange(value))
                {
                    ++idx;
                }

                bins[idx].Value++;
            }

            Bins = bins;
        }
    }

    public class HistogramBin
    {
        readonly double _start;
        readonly double _stop;
        double _value;

        public double Start
        {
            get { return _start; }
        }

        public double Stop
        {
            get { return _stop; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public HistogramBin(double start, double stop)
        {
            _start = start;
            _stop = stop;
        }

        public bool IsInRange(double value)
        {
            // Both ends count as inside, with equality checked through NumberUtils.IsEqual rather
            // than exact comparison.
            return (value > _start || NumberUtils.IsEqual(value, _start)) && (value < _stop || NumberUtils.IsEqual(value, _stop));
        }
    }
}
