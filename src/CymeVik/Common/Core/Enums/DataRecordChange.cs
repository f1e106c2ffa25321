/*
 * Flags, so one value can combine changes; for example 3 is Insert|Update.
 */
using System;

namespace CymeVik.Common.Core.Enums
{
    [Flags]
    public enum DataRecordChange
    {
        None = 0,
        Insert = 1,
        Update = 2,
        Delete = 4,
    }
}
