/*
 * Starts an external program without a shell or window and returns everything it wrote to standard
 * output once it exits. RunProcess launches the program and waits for it, while GetProcessOutput
 * drains the redirected stream first.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;

namespace CymeVik.Common.Core.Web
{
    [Obsolete]
    public class ProcessUtils
    {
        public static string RunProcess(string filename, string arguments)
        {
            ProcessStartInfo pi = new ProcessStartInfo(filename, arguments);
            pi.Arguments = arguments;
            pi.RedirectStandardOutput = true;
            pi.CreateNoWindow = true;
            pi.UseShellExecute = false;
            Process p = System.Diagnostics.Process.Start(pi);
            // Reading to the end of the stream before WaitForExit keeps the child from blocking on
            // a full output pipe.
            string output = GetProcessOutput(p);
            p.WaitForExit();
            p.Close();
            return output;
        }

        private static string GetProcessOutput(Process process)
        {
            StreamReader reader = process.StandardOutput;
            string tmpString;
            StringBuilder sb= new StringBuilder();
            tmpString = reader.ReadLine();
            while (tmpString != null)
            {
                // Every line, including the last, ends with Environment.NewLine, so the program's
                // own line endings are replaced.
                sb.Append(tmpString).Append(Environment.NewLine);
                tmpString = reader.ReadLine();
            }
            reader.Close();
            return sb.ToString();
        }
    }
}
