/*
 * Adds a trace-level logger extension that writes a message followed by the object's type and its
 * properties, each formatted through propertyFormat.
 */
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
	public static class LoggerExtensions
	{
		public static void TraceObjectProperties(this NLog.Logger logger, string message, object objectToTrace, bool copyNonPublic = true, string propertyFormat = "\t{0}:\t{1}\r\n")
		{
			// Returns before any reflection work when tracing is off or there is no object to
			// describe.
			if (!logger.IsTraceEnabled || objectToTrace == null)
			{
				return;
			}

			var freemergeDefinitionJson = message;
			freemergeDefinitionJson += string.Format(propertyFormat, "Type", objectToTrace.GetType());

			freemergeDefinitionJson += ReflectionUtils.FormatObject(objectToTrace, copyNonPublic, propertyFormat);

			logger.Trace(freemergeDefinitionJson);
		}
	}
}
