/*
 * Type-safe enumeration with exactly two instances, each a one-character code and a display
 * description. The constructor is private, so reference equality between instances is reliable.
 */
using CymeVik.Common.Core;

namespace CymeVik.Business.Randomizers
{
    public sealed class RandomizationActionEnum
    {
        private readonly char _code;
        private readonly string _description;

        public char Code
        {
            get { return _code; }
        }

        public string Description
        {
            get { return _description; }
        }

        public override string ToString()
        {
            return _description;
        }

        public static readonly RandomizationActionEnum RANDOMIZE =
            new RandomizationActionEnum('R', "Randomize Subject");
        public static readonly RandomizationActionEnum UN_RANDOMIZE =
            new RandomizationActionEnum('U', "Un-Randomize Subject");

        /// <summary>
        /// Maps a stored code back to its instance: 'R' and 'U' only, case-sensitive.
        /// </summary>
        public static RandomizationActionEnum GetByCode(char code)
        {
            switch (code)
            {
                case 'R':
                    return RANDOMIZE;
                case 'U':
                    return UN_RANDOMIZE;
                default:
                    // Any other code throws, with the offending character in the message.
                    throw new InvalidVariableTypeException(
                        "Unexpected Randomization Action Code: " + code.ToString());
            }
        }

        private RandomizationActionEnum(char code, string description)
        {
            _code = code;
            _description = description;
        }
    }
}
