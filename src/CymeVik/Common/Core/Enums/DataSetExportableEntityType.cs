/*
 * Bit flags for exportable entity kinds; All is 15, which is 1|2|4|8 with every bit set.
 */
using System;

namespace CymeVik.Common.Core.Enums
{
    [Flags]
    public enum DataSetExportableEntityType
    {
        UnKnown       = 0,
        Variable      = 1 << 0,
        SystemVariable= 1 << 1,
        Medication    = 1 << 2,
        MedicationGroup=1 << 3,

        All = Variable | SystemVariable | Medication | MedicationGroup
    }
}
