/*
 * Null-aware maximum and minimum of two values, in which a missing value never wins and the other
 * one is returned, plus decimal truncation of a double. The generic versions compare through
 * IComparable<T>; the overloads for nullable int, double and DateTime use the comparison
 * operators.
 */
using System;

namespace CymeVik.Common.Core.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// For reference types a null argument loses to the other. For non-nullable value types the
        /// null checks never match. On a tie value2 is returned.
        /// </summary>
        public static T Max<T>(T value1, T value2) where T : IComparable<T>
        {
            if (value1 == null)
            {
                return value2;
            }

            if (value2 == null)
            {
                return value1;
            }

            if (value1.CompareTo(value2) > 0)
            {
                return value1;
            }

            return value2;
        }

        /// <summary>
        /// If both are null the result is null; Max(3, null) gives 3.
        /// </summary>
        public static Nullable<int> Max(Nullable<int> date1, Nullable<int> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value > date2.Value)
            {
                return date1;
            }

            return date2;
        }

        /// <summary>
        /// NaN compares false with everything, so the second argument wins: Max(NaN, 1) gives 1 and
        /// Max(1, NaN) gives NaN.
        /// </summary>
        public static Nullable<double> Max(Nullable<double> date1, Nullable<double> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value > date2.Value)
            {
                return date1;
            }

            return date2;
        }

        public static Nullable<DateTime> Max(Nullable<DateTime> date1, Nullable<DateTime> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value > date2.Value)
            {
                return date1;
            }

            return date2;
        }

        /// <summary>
        /// The same null rule as Max applies, and ties also return value2.
        /// </summary>
        public static T Min<T>(T value1, T value2) where T : IComparable<T>
        {
            if (value1 == null)
            {
                return value2;
            }

            if (value2 == null)
            {
                return value1;
            }

            if (value1.CompareTo(value2) < 0)
            {
                return value1;
            }

            return value2;
        }

        public static Nullable<int> Min(Nullable<int> date1, Nullable<int> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value < date2.Value)
            {
                return date1;
            }

            return date2;
        }

        /// <summary>
        /// As with Max, NaN makes the second argument win: Min(NaN, 1) gives 1.
        /// </summary>
        public static Nullable<double> Min(Nullable<double> date1, Nullable<double> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value < date2.Value)
            {
                return date1;
            }

            return date2;
        }

        public static Nullable<DateTime> Min(Nullable<DateTime> date1, Nullable<DateTime> date2)
        {
            if (!date1.HasValue)
            {
                return date2;
            }

            if (!date2.HasValue)
            {
                return date1;
            }

            if (date1.Value < date2.Value)
            {
                return date1;
            }

            return date2;
        }

        /// <summary>
        /// Cuts the value to the given number of decimals without rounding, toward zero: 10.12399
        /// gives 10.123 and -1.2345 gives -1.234. It works in decimal, so 2.345 stays 2.345. Values
        /// too large for that (or not numbers) come back unchanged; they have no decimals to cut.
        /// </summary>
        public static double Truncate(double value, int decimals)
        {
            // NaN, infinities and magnitudes of 1e15 or more skip the decimal arithmetic.
            // Converting NaN or an infinity to decimal throws OverflowException.
            if (double.IsNaN(value) || double.IsInfinity(value) || Math.Abs(value) >= 1e15)
            {
                return value;
            }

            // Negative decimals cut to tens, hundreds and so on: decimals -1 turns 1234.5 into
            // 1230. Both 10^decimals and value times it must stay within decimal's range of about
            // 7.9e28, or the conversion or the multiplication throws OverflowException.
            var factor = (decimal)Math.Pow(10, decimals);
            // 10.12399 with 3 decimals becomes 10123.99, is truncated to 10123, then divided back
            // to 10.123.
            return (double)(Math.Truncate((decimal)value * factor) / factor);
        }
    }
}
