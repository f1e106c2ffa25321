/*
 * Offers the error log or the application log from the configured physical log directory for
 * download. IsErrorLog picks the file, and the download name matches the file name on disk. The
 * file is opened read-only and closed through the base Close.
 */
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class LogFileResource : BinaryResource
    {
        public LogFileResource(ParameterCollection parameters) : base(parameters)
        {
            string path;
            var isErrorLog = Parameters.Get<bool>("IsErrorLog");

            // A missing IsErrorLog parameter is read as false here, so the application log is
            // sent.
            if (isErrorLog)
            {
                _fileName = "Error.log";
                path = Path.Combine(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory, "Error.log");
            }
            else
            {
                _fileName = "Application.log";
                path = Path.Combine(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory, "Application.log");
            }

            _stream = File.OpenRead(path);
		}
    }
}
