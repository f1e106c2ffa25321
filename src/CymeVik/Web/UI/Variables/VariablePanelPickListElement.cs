/*
 * Immutable pick-list entry with a name, a numeric value and a missing flag. Equality compares the
 * value exactly and the name ignoring case, leaving the missing flag out; the hash code combines
 * the value hash and the name hash.
 */
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Variables
{
	public class VariablePanelPickListElement
	{
		private readonly bool _isMissing;

		private readonly string _name;

		private readonly double _value;

		public bool IsMissing
		{
			get { return _isMissing; }
		}

		public string Name
		{
			get { return _name; }
		}

		public double Value
		{
			get { return _value; }
		}

		public VariablePanelPickListElement (string name, double value, bool isMissing)
		{
			_isMissing = isMissing;
			_name = name;
			_value = value;
		}

		public override bool Equals (object objectToCompare)
		{
			var objectToCompareVariablePickListElement = (VariablePanelPickListElement)objectToCompare;

			if (Value == objectToCompareVariablePickListElement.Value && StringUtils.IsEqualIgnoreCase(Name, objectToCompareVariablePickListElement.Name))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode ()
		{
			return _value.GetHashCode() ^ _name.GetHashCode();
		}
	}
}
