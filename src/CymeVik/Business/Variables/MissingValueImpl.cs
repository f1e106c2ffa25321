/*
 * Immutable holder for one missing-value entry of a variable: a variable id, a display name and a
 * begin and end value, all fixed by the constructor and exposed through read-only properties.
 */
namespace CymeVik.Business.Variables
{
    public class MissingValueImpl : IMissingValue
    {
        /// <summary>
        /// Values are stored as given, with no check that beginValue is at most endValue.
        /// </summary>
        public MissingValueImpl(int variableId, string displayName, double beginValue, double endValue)
        {
            _variableId = variableId;
            _displayName = displayName;
            _beginValue = beginValue;
            _endValue = endValue;
        }

        public int VariableId
        {
            get { return _variableId; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public double BeginValue
        {
            get { return _beginValue; }
        }

        public double EndValue
        {
            get { return _endValue; }
        }

        private readonly int _variableId;
        private readonly string _displayName;
        private readonly double _beginValue;
        private readonly double _endValue;
    }
}
