/*
 * Log kinds. DataBase is the only member, so it is also the default value zero.
 */
namespace CymeVik.Common.Core
{
    public enum LogType
    {
        DataBase
    }
}
