/*
 * Runs an external executable with no window or shell and captures its standard output and
 * standard error as strings. Construct it with the executable and arguments, call Run once, then
 * read Output, Error and ExitCode.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.AdministrationTool
{
    public class ExternalProcessRunner
    {
        private string _error;
        private string _output;
        private Process _process;

        public ExternalProcessRunner(string executable)
            : this(executable, "")
        {
        }

        public ExternalProcessRunner(string executable, string arguments)
        {
            _process = new Process();
            _process.StartInfo.FileName = executable;
            _process.StartInfo.Arguments = arguments;
            _process.StartInfo.CreateNoWindow = true;
            _process.EnableRaisingEvents = true;
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardError = true;
            _process.StartInfo.RedirectStandardOutput = true;
        }

        public string Error
        {
            get { return _error; }
        }

        public int ExitCode
        {
            get { return _process.ExitCode; }
        }

        public string Output
        {
            get { return _output; }
        }

        public void Run()
        {
            _process.Start();
            // Standard error is drained asynchronously while standard output is read
            // synchronously. This keeps either redirected pipe from filling and stalling the child
            // while the other is read. Error and ExitCode hold meaningful values only after Run
            // returns.
            var errorTask = _process.StandardError.ReadToEndAsync();
            _output = _process.StandardOutput.ReadToEnd();
            _process.WaitForExit();
            _error = errorTask.Result;
        }
    }
}
