/*
 * Immutable pair holding the begin and end values of one missing-value range, fixed by the
 * constructor.
 */
namespace CymeVik.Web.UI.Variables
{
	public class VariablePanelMissingValue
	{
		private readonly double _beginValue;

		private readonly double _endValue;

		public double BeginValue
		{
			get { return _beginValue; }
		}

		public double EndValue
		{
			get { return _endValue; }
		}

		public VariablePanelMissingValue(double beginValue, double endValue)
		{
			_beginValue = beginValue;
			_endValue = endValue;
		}
	}
}
