/*
 * Takes a log entry posted by a client and writes its message to the WebApi logger at the level
 * named by the entry's Type, with one logger method per LogType case.
 */
using CymeVik.Common.Core.Enums;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
    public class LogEntriesController : ApiController
    {
        [Route("logs/entries")]
        [CymeVikAuthorize(UserPermission.Administrator)]
        public void Post(LogEntryModel entryModel)
        {
            switch (entryModel.Type)
            {
                case LogEntryModel.LogType.Error:
                    WebApi.Error(entryModel.Message);
                    break;
                case LogEntryModel.LogType.Debug:
                    WebApi.Debug(entryModel.Message);
                    break;
                case LogEntryModel.LogType.Info:
                    WebApi.Info(entryModel.Message);
                    break;
                case LogEntryModel.LogType.Trace:
                    WebApi.Trace(entryModel.Message);
                    break;
                case LogEntryModel.LogType.Warn:
                    WebApi.Warn(entryModel.Message);
                    break;
                // A Type with no matching case, such as an integer outside the enum sent in the
                // body, throws rather than being dropped.
                default:
                    throw new Exception("Unknown Log Type: " + entryModel.Type);
            }
        }
    }
}
