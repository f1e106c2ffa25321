/*
 * Replaces each digit or letter in a string with another of the same kind, and leaves every other
 * character as it is. Each position i is given a random number that is cached in _numbers. Within
 * one instance, the same position always reuses the same number, so equal inputs give equal
 * outputs. Different instances draw different sequences from a time-seeded generator.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Encryption
{
  public class Obfuscator
  {
    private readonly List<int> _numbers = new List<int>();
    private readonly Random _generator = new Random((int)DateTime.Now.TimeOfDay.Ticks);

    public string Substitute(string value)
    {
      char[] result = new char[value.Length];

      for (int i = 0; i < value.Length; i++)
      {
        var origionalValue = value[i];
        // The length of the whole string also enters the result, so the same character at the same
        // position maps differently in strings of different lengths.
        result[i] = Substitute(origionalValue, value.Length, GetNextRandomNumber(i, _generator));
      }

      return new string(result);
    }

    private static char Substitute(char value, int length, int random)
    {
      if (char.IsNumber(value))
      {
        // For '0' (code 48) in a one-character string with random 0, (816 + 1) % 10 = 7, giving
        // '7'.
        return (char)('0' + (((value * 17) + (length) + random) % 10));
      }
      if (char.IsLower(value))
      {
        return (char)('a' + (((value * 17) + (length) + random) % 26));
      }
      if (char.IsUpper(value))
      {
        return (char)('A' + (((value * 17) + (length) + random) % 26));
      }
      return value;
    }

    /// <summary>
    /// Grows the cache up to index on demand, so later calls get the same number for each position.
    /// </summary>
    private int GetNextRandomNumber(int index, Random generator)
    {
      while (_numbers.Count <= index)
      {
        _numbers.Add(generator.Next());
      }
      return _numbers[index];
    }
  }
}
