/*
 * Exposes a user preference identified by type and subtype, whose value is read as text or
 * boolean.
 */
namespace CymeVik.Business.Users
{
    using System;

    public interface IUserPreference
    {
        String Type { get; }
        String SubType { get; }
        String Value { get; set; }
        Boolean BooleanValue { get; set; }
    }
}
