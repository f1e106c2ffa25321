/*
 * Replaces each digit, lower-case letter and upper-case letter with another character of the same
 * kind, and leaves all other characters unchanged. Each position uses a random number that is
 * drawn once per instance and then cached. Equal strings given to one instance therefore produce
 * equal output, while instances seeded differently usually differ.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Encryption
{
    public class Obfuscator
    {
        private readonly List<int> _numbers = new List<int>();
        private readonly Random _generator;

        public Obfuscator()
        {
            // The seed is the time-of-day tick count truncated to int.
            _generator = new Random((int)DateTime.Now.TimeOfDay.Ticks);
        }

        public string Substitute(string value)
        {
            var retval = new char[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                // Position i always reuses the same cached random number, whatever string it comes
                // from.
                retval[i] = Substitute(value[i], value.Length, GetNextRandomNumber(i, _generator));
            }
            return new String(retval);
        }

        private static char Substitute(char value, int length, int random)
        {
            if (char.IsNumber(value))
                return (char)(((byte)'0') + ((value * 17 + length + random) % 10));

            if (char.IsLower(value))
                return (char)(((byte)'a') + ((value * 17 + length + random) % 26));

            if (char.IsUpper(value))
                return (char)(((byte)'A') + ((value * 17 + length + random) % 26));

            return value;
        }

        private int GetNextRandomNumber(int index, Random generator)
        {
            // The cache grows lazily, so it only becomes as long as the longest string seen.
            while (_numbers.Count <= index)
                _numbers.Add(generator.Next());
            return _numbers[index];
        }
    }
}
