/*
 * A pick-list entry holding a name, a decimal value and a missing flag, all fixed at construction.
 * Two entries are equal when their values match and their names match in a case-insensitive
 * comparison; the missing flag plays no part.
 */
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Variables
{
    public class VariablePanelPickListElement
    {
        private readonly bool _isMissing;
        private readonly string _name;
        private readonly decimal _value;

        public bool IsMissing
        {
            get { return _isMissing; }
        }

        public string Name
        {
            get { return _name; }
        }

        public decimal Value
        {
            get { return _value; }
        }

        public VariablePanelPickListElement(string name, decimal value, bool isMissing)
        {
            _isMissing = isMissing;
            _name = name;
            _value = value;
        }

        public override bool Equals(object objectToCompare)
        {
            var other = (VariablePanelPickListElement) objectToCompare;

            // Decimal equality ignores trailing zeros, so 1.0 and 1.00 count as the same value.
            if (Value == other.Value && StringUtils.IsEqualIgnoreCase(Name, other.Name))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uppercasing the name makes names that differ only in letter case hash alike, in line
            // with the case-insensitive name check in Equals.
            return _value.GetHashCode() ^
                   _name.ToUpperInvariant().GetHashCode();
        }
    }
}
