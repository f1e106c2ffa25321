using System;
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All subject notification log loaders for the presentation layer.
    /// </summary>
    public static class SubjectNotificationLogDataLoaders
    {
        /// <summary>
        /// The function for the list of notifications that have been sent to subjects.
        /// </summary>
        public static Function<string, DateTime, DateTime, List<NotificationLogResult>> GetNotificationLogResultList =
            new Function<string, DateTime, DateTime, List<NotificationLogResult>>(SubjectManager.GetNotifications);
    }
}
