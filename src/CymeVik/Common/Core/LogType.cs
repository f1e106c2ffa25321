namespace CymeVik.Common.Core
{
    /// <summary>
    /// Which log a LogFactory logger writes to.
    /// </summary>
    public enum LogType
    {
        DataBase,
        Web,
        UnitTest
    }
}
