/*
 * Bit flags for requiredness changes a variable group can undergo together; for example 2|16 = 18
 * marks InsertRequired plus RequiredToNotRequired.
 */
using System;

namespace CymeVik.Common.Core.Enums
{
    [Flags]
    public enum VariableGroupRequirednessChanges
    {
        None = 0,
        Unknown = 1,
        InsertRequired = 2,
        RemoveLastRequired = 4,
        DeleteRequired = 8,
        RequiredToNotRequired = 16,
        NotRequiredToRequired = 32,
        Inactivate = 64,
        ReactivateWithNoRequired = 128,
        ReactivateWithRequired = 256
    }
}
