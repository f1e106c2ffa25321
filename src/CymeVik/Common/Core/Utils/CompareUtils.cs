/*
 * Compares SqlInt32 values so that nulls compare as ordinary values.
 */
using System.Data.SqlTypes;

namespace CymeVik.Common.Core.Utils
{
    public static class CompareUtils
    {
        public static bool IsEqual(SqlInt32 value1, SqlInt32 value2)
        {
            // Null maps to int.MinValue, so two nulls are equal, null versus 5 is false, and null
            // equals a non-null int.MinValue.
            int intValue1 = value1.IsNull ? int.MinValue : value1.Value;
            int intValue2 = value2.IsNull ? int.MinValue : value2.Value;

            return intValue1 == intValue2;
        }
    }
}
