/*
 * Opens one of two fixed log files in the configured physical log directory as a downloadable
 * stream; the IsErrorLog parameter chooses between them, and the offered file name always matches
 * the file opened.
 */
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public class LogFileResource : BinaryResource
    {
        public LogFileResource(ParameterCollection parameters)
            : base(parameters)
        {
            var isErrorLog = Parameters.Get<bool>("IsErrorLog");
            string filePath;
            if (isErrorLog)
            {
                _fileName = "Error.log";
                filePath = Path.Combine(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory, "Error.log");
            }
            else
            {
                _fileName = "Application.log";
                filePath = Path.Combine(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory,"Application.log");
            }
            // File.OpenRead throws if the file is missing, so construction fails rather than
            // serving an empty resource.
            _stream = File.OpenRead(filePath);
        }
    }
}
