namespace CymeVik.Common.Core
{
    /// <summary>
    /// Holds a single value, DataBase.
    /// </summary>
    public enum LogType
    {
        DataBase
    }
}
