// Stand-in for the Microsoft Script Control (COM, namespace MSScriptControl): the error the control
// reports after a failed call. Written for this project from the calls its code makes; it is not the
// vendor's code.
namespace MSScriptControl
{
    public class Error
    {
        internal Error(string description, int line, int column, string code)
        {
            Description = description;
            Line = line;
            Column = column;
            Text = SourceLine(code, line);
        }

        public string Description { get; private set; }

        public int Line { get; private set; }

        public int Column { get; private set; }

        /// <summary>The line of script text the error was found on (all of it when the line is not known).</summary>
        public string Text { get; private set; }

        private static string SourceLine(string code, int line)
        {
            if (code == null)
                return "";
            var lines = code.Split('\n');
            return line >= 1 && line <= lines.Length ? lines[line - 1].TrimEnd('\r') : code;
        }
    }
}
