/*
 * Formats an int as 32-bit two's-complement binary in dash-separated groups of four: 5 gives
 * 0000-0000-0000-0000-0000-0000-0000-0101.
 */
namespace CymeVik.Common.Core.Utils
{
    using System;
    using System.Text;

    public static class BitUtils
    {
        public const int IntWithAllBitsSetToOne = -1;

        public static string ToDelimitedBinaryString(int value)
        {
            string numbits = Convert.ToString(value, 2);
            char[] bits = new char[32];
            int count = 1;
            // fill in leading zeros.
            for (int i = numbits.Length - 1; i >= 0; i--)
            {
                // Digits are copied right-aligned; unfilled slots stay '\0' and print as '0'
                // below, while -1 fills all 32 with ones.
                bits[32 - (count++)] = numbits[i];
            }
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < bits.Length; i++)
            {
                if (i != 0 && i % 4 == 0)
                {
                    builder.Append("-");
                }
                builder.Append(bits[i] == 0 ? '0' : bits[i]);
            }
            return builder.ToString();
        }
    }
}
