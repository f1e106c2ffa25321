using System;

namespace CymeVik.Common.Core.Utils
{
  public static class NumberUtils
  {
    public static bool DigitsAfterDecimalWithLimit(double number, int allowableDigits)
    {
      double rounded = Math.Round(number, allowableDigits);
      // Exact comparison after rounding, so values like 0.1 with limit 1 pass, but binary
      // fractions can fail unexpectedly.
      return number.CompareTo(rounded) == 0;
    }

    public static bool IsEqual(double value1, double value2)
    {
      // Equal within a fixed absolute tolerance of 0.0001, independent of magnitude.
      return Math.Abs(value1 - value2) < 0.0001;
    }

    /// <summary>
    /// Like CompareTo, but values IsEqual counts as equal compare as 0.
    /// </summary>
    public static int CompareDoubles(double value1, double value2)
    {
      return IsEqual(value1, value2) ? 0 : value1.CompareTo(value2);
    }

    public static string ToBase26(long number)
    {
      var digits = "";

      do
      {
        var modulo = number % 26;
        // Digits are letters "a" to "z", with 0 giving "a" and 27 giving "bb"; negative numbers
        // are not handled.
        digits = ((char)(modulo + 'a')) + digits;

        number = (number - modulo) / 26;

      } while (number > 0);

      return digits;
    }
  }
}
