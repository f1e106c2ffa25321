namespace CymeVik.Web.UI.Variables
{
	/// <summary>
	/// Holds an immutable begin/end pair of decimals, set once in the constructor. The constructor
	/// does not check that BeginValue is at most EndValue, so callers must not assume the pair is
	/// ordered.
	/// </summary>
	public class VariablePanelMissingValue
	{
		#region fields

		/// <summary>
		/// Beginning value
		/// </summary>
		private readonly decimal _beginValue;
		/// <summary>
		/// Ending value
		/// </summary>
		private readonly decimal _endValue;

		#endregion

		#region accessor

		/// <summary>
		/// Gets the begin value.
		/// </summary>
		/// <value>The begin value.</value>
		public decimal BeginValue
		{
			get { return _beginValue; }
		}

		/// <summary>
		/// Gets the end value.
		/// </summary>
		/// <value>The end value.</value>
		public decimal EndValue
		{
			get { return _endValue; }
		}

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="VariablePanelMissingValue"/> class.
		/// </summary>
		/// <param name="beginValue">The begin value.</param>
		/// <param name="endValue">The end value.</param>
		public VariablePanelMissingValue(decimal beginValue, decimal endValue)
		{
			_beginValue = beginValue;
			_endValue = endValue;
		}


		#endregion
	}
}
