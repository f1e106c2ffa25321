/*
 * Carries a named randomizer setting holding an int, an int array or a string.
 */
namespace CymeVik.Business.Randomizers
{
    public class RandomizerParameter
    {
        private readonly string _name;
        private readonly int _intValue;
        private readonly int[] _intArrayValue;
        private readonly string _stringValue;

        public string Name
        {
            get { return _name; }
        }

        public int IntValue
        {
            get { return _intValue; }
        }

        public int[] IntArrayValue
        {
            get { return _intArrayValue; }
        }

        public string StringValue
        {
            get { return _stringValue; }
        }

        /// <summary>
        /// Each constructor sets the name and one value only; the others keep their defaults, so a
        /// parameter built from a string reports IntValue 0 and IntArrayValue null.
        /// </summary>
        public RandomizerParameter(string name, int intValue)
        {
            _name = name;
            _intValue = intValue;
        }

        /// <summary>
        /// The array reference is stored as given, so later changes by the caller show through
        /// IntArrayValue.
        /// </summary>
        public RandomizerParameter(string name, int[] intArrayValue)
        {
            _name = name;
            _intArrayValue = intArrayValue;
        }

        public RandomizerParameter(string name, string stringValue)
        {
            _name = name;
            _stringValue = stringValue;
        }
    }
}
