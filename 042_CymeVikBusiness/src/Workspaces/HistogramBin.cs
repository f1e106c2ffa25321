/*
 * Holds one histogram bin: fixed start and stop bounds plus a settable value. IsInRange includes
 * both ends, so a value equal to a shared boundary matches two adjacent bins.
 */
namespace CymeVik.Business.Workspaces
{
	public class HistogramBin
	{
		private readonly double _start;
		private readonly double _stop;
		private double _value;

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
			if (value >= _start && value <= _stop) return true;
			return false;
		}
	}
}
