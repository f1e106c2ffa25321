/*
 * Counts values into equal-width bins that span from the supplied statistics' Min to Min plus
 * Range. All the work happens once, in the constructor. The values are copied and sorted so one
 * forward pass over the bins can place every value. When the statistics carry no Range, Bins is
 * left null.
 */
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Workspaces {
	public class Histogram
	{
		private readonly DescriptiveStatistics _descriptiveStatistics;
		
		private readonly int _numberOfBins;
		/// <summary>
		/// A private copy, so sorting here never reorders the caller's collection.
		/// </summary>
		private readonly List<double> _values;

		public IList<HistogramBin> Bins { get; private set; }

		public DescriptiveStatistics DescriptiveStatistics
		{
			get { return _descriptiveStatistics;  }
		}

		public Histogram(int numberOfBins, DescriptiveStatistics descriptiveStatistics, ICollection<double> values)
		{
			_numberOfBins = numberOfBins;
			_descriptiveStatistics = descriptiveStatistics;
			_values = values.ToList();
			Initialize();
		}
		private void Initialize()
		{
			if (_descriptiveStatistics.Range == null)
			{
				return;
			}
			// The width is Range divided by the bin count. With Min 0, Range 10 and 4 bins, the
			// width is 2.5 and the bins run 0–2.5, 2.5–5, 5–7.5 and 7.5–10. Min is read with
			// Value, so it must be set whenever Range is.
			double binSize = _descriptiveStatistics.Range.Value / _numberOfBins;
			List<HistogramBin> bins = new List<HistogramBin>();
			double min = _descriptiveStatistics.Min.Value;
			for (int i = 0; i < _numberOfBins; i++)
			{
				bins.Add(new HistogramBin(min + (i * binSize), min + ((i+1) * binSize)));
			}
			// binIndex only moves forward, so the values must be in ascending order for each one
			// to reach its bin.
			_values.Sort();
			int binIndex = 0;
			foreach (double value in _values)
			{
				// Advances until a bin accepts the value; a value no bin accepts goes into the
				// last bin.
				for (double valueToCompare = value; binIndex < bins.Count - 1 && !bins[binIndex].IsInRange(valueToCompare); binIndex++) {}

				bins[binIndex].Value += 1;
			}
			Bins = bins;
		}


	}
}
