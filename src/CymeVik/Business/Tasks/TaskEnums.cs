/*
 * Enumerates date-range options for task filtering and the kinds of task; in each enum the unset
 * value is 0.
 */
using System.Data.Linq;

namespace CymeVik.Business.Tasks
{
    public enum TaskFilterDateRangeType
    {
        None = 0,
        Today = 1,
        pm3days = 2,
        pm15days = 3,
        Custom = 4
    }

    public enum TaskType
    {
        NotSet = 0,
        All = 1,
        Project = 2,
        Subject = 3,
        Workspace = 4,
        Unknown = 5
    }
    
}
