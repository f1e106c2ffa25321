/*
 * Wraps SubjectManager.GetNotifications as a static Function that takes a string and two DateTime
 * values and returns a list of notification log results.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.FunctionInvoker;
using System;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class SubjectNotificationLogDataLoaders
    {
        public static Function<string, DateTime, DateTime, List<NotificationLogResult>> GetNotificationLogResultList = new Function<string, DateTime, DateTime, List<NotificationLogResult>>(
            SubjectManager.GetNotifications
        );
    }
}
