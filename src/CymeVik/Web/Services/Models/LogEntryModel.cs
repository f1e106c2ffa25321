namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A message a client asks the server to write to the web API log, at a given level.
    /// </summary>
    public class LogEntryModel
    {
        public enum LogType
        {
            Trace,
            Debug,
            Info,
            Warn,
            Error
        }

        public LogType Type { get; set; }

        public string Message { get; set; }
    }
}
