using System;
using System.Globalization;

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
    /// Compares numbers held as text (invariant culture) with IsEqual. Two empty values are equal,
    /// an empty and a non-empty one are not; text that is no number is compared as text.
    /// </summary>
    public static bool AreDoublesEqual(string value1, string value2)
    {
      if (string.IsNullOrEmpty(value1) || string.IsNullOrEmpty(value2))
        return string.IsNullOrEmpty(value1) == string.IsNullOrEmpty(value2);
      double number1, number2;
      if (double.TryParse(value1, NumberStyles.Float, CultureInfo.InvariantCulture, out number1) &&
          double.TryParse(value2, NumberStyles.Float, CultureInfo.InvariantCulture, out number2))
        return IsEqual(number1, number2);
      return value1 == value2;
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
