/*
 * Role scopes numbered 0 to 3, then WindowsAdmin at 98 and Subject at 99.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum RoleType
    {
        Global,
        Customer,
        Project,
        ProjectSite,
        WindowsAdmin = 98,
        Subject = 99
    }
}
