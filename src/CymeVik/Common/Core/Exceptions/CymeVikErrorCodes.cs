/*
 * Error codes: Unhandled is 100, SQL codes are 102001 and 102005, and environment checks run from
 * 200001; using the Obsolete ConfigurationExternalServerMissing raises compiler warning 612.
 */
using System;

namespace CymeVik.Common.Core.Exceptions
{
    public enum CymeVikErrorCodes
    {
        Unhandled = 100,

        [Obsolete]
        ConfigurationExternalServerMissing = 201,
        ProjectConfigurationNoWelcomeEmailTemplate = 401,
        InvalidDotNetVersion = 101001,

        SqlUnknown = 102001,
        ConcurrencyException = 102005,

        InvalidSmtpServer = 200001,
        InvalidExternalUrl = 200002,
        LogDirectoryNotWritable = 200003,
        TempDirectoryNotWritable = 200004
    }
}
