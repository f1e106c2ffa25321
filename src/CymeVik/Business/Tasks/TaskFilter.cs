using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Tasks
{
    /// <summary>
    /// What a task list is narrowed to: status, due-date range and the user the tasks are assigned
    /// to. The task queries read IsComplete, IsLocked and UserIds; a null means "any".
    /// </summary>
    public class TaskFilter
    {
        /// <summary>
        /// Null leaves the assignee open; -1 asks for unassigned tasks.
        /// </summary>
        public int? AssignedToUserId { get; set; }

        public TaskFilterDateRangeType DateRangeType { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public TaskStatus Status { get; set; }

        public bool? IsLocked { get; set; }

        /// <summary>
        /// Open gives false, Complete true, and All null (complete and open tasks alike).
        /// </summary>
        public bool? IsComplete
        {
            get
            {
                if (Status == TaskStatus.All)
                    return null;
                return Status == TaskStatus.Complete;
            }
        }

        /// <summary>
        /// The assignee filter in the form the task queries read: ANDCount 0 turns it off, and a
        /// single id of -1 in ORList selects unassigned tasks.
        /// </summary>
        public UserIdList UserIds
        {
            get { return new UserIdList(AssignedToUserId); }
        }

        public sealed class UserIdList
        {
            public UserIdList(int? userId)
            {
                ORList = new List<int>();
                if (userId.HasValue)
                    ORList.Add(userId.Value);
            }

            public List<int> ORList { get; private set; }

            public int ANDCount
            {
                get { return ORList.Count; }
            }
        }
    }
}
