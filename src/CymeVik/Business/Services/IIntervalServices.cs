using CymeVik.Business.Intervals;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services related to the Interval entity.
  /// </summary>
  public interface IIntervalServices
  {
    /// <summary>
    /// Deletes an interval.
    /// </summary>
    /// <param name="intervalId">The interval id to delete.</param>
    void Delete(int intervalId);

    /// <summary>
    /// Gets a completely loaded interval. 
    /// </summary>
    /// <param name="customerId">The user's customer id.  It is a fail-safe parm in case the intervalId passed in is incorrect that it still bubbles up to the correct one</param>
    /// <param name="projectId">The user's project id.  It is a fail-safe parm in case the intervalId passed in is incorrect that it still bubbles up to the correct one</param>
    /// <param name="intervalId">The interval id to get.</param>
    /// <param name="includeChildEntities">True to include children aka Medications, False for just the cohorts.</param>
    /// <returns>The interval object or null if not found.</returns>
    Interval Get(int customerId, int projectId, int intervalId, bool includeChildEntities);

    /// <summary>
    /// Gets the list of derived data for a given interval, including the static value and the run time value (if the interval
    /// has already been launched).
    /// </summary>
    /// <param name="projectId">The project the interval is in.</param>
    /// <param name="intervalId">The interval that we're looking for properties for.  If null, data is returned for the latest interval.</param>
    /// <param name="context">The SqlContext context for the call.</param>
    /// <returns>A list of interval derived data.</returns>
    IList<IntervalDerivedData> GetDerivedData(int projectId, int? intervalId, SqlContext context);

    /// <summary>
    /// Gets the variable groups for a given intervalid
    /// </summary>
    /// <param name="intervalId">The interval id to search for.</param>
    /// <param name="context">The SqlContext context for the call.</param>
    IList<IntervalVariableGroup> GetIntervalVariableGroups(int intervalId, SqlContext context = null);

    /// <summary>
    /// Gets a complete list of intervals for the given project id.
    /// </summary>
    /// <param name="projectId">The project to get intervals for.</param>
    /// <param name="includeVariableGroups">True to include variable groups, false to leave them out (this speeds up the call).</param>
    /// <param name="context">The SqlContext context for the call.</param>
    /// <returns>The list of intervals or empty list.</returns>
    IList<Interval> GetList(int projectId, bool includeVariableGroups, SqlContext context = null);

    /// <summary>
    /// Gets the summary of the interval.
    /// </summary>
    /// <param name="projectId">The project id to validate the interval against.</param>
    /// <param name="intervalId">The interval id.</param>
    /// <param name="context">The SqlContext context for the call.</param>
    /// <returns>An interval summary.</returns>
    Interval GetSummary(int projectId, int intervalId, SqlContext context);

    /// <summary>
    /// Gets the interval id of the interval that anonymous data entry should use.
    /// </summary>
    /// <param name="projectId">The project id.</param>
    /// <param name="context">The SQLContext to operate under.</param>
    /// <returns>If an id exists, that is returned.  Null if it doesn't (this means the interval was deleted at runtime).</returns>
    int? GetAnonymousDataEntryIntervalId(int projectId, SqlContext context = null);

    /// <summary>
    /// Builds a new interval for the given project. It records the user who made the last update.
    /// </summary>
    IntervalsNS.Interval GetNew(int lastUpdateUserId, int customerId, int projectId);

    /// <summary>
    /// Returns only the ids of variable groups that the subject enters.
    /// </summary>
    IList<int> GetSubjectEnteredVariableGroupIds(int intervalId);

    /// <summary>
    /// Re-creates the screening expression for the interval since we don't know what kind of data was deleted.
    /// NOTE: This is intended for usage when anonymous data was deleted.
    /// </summary>
    void RecreateIntervalAndScreeningExpressionIfNeeded(int customerId, int intervalId, SqlContext context);

    /// <summary>
    /// Updates the given interval.
    /// Need to call AttachVariable on any variable groups that changed (added/updated).  When removing variable groups AND en masse queues are being used, you MUST
    /// call RemoveVariable as well prior to calling Update.
    /// </summary>
    /// <param name="lastUpdateUserId">The lastUpdateUserId.</param>
    /// <param name="customerId">The customer id.</param>
    /// <param name="interval">The interval to save.</param>
    /// <param name="setAllCompletionStatusesToUnknown">If there are already subjects in the project, and this interval is changing, use this flag to update all of the completion statuses to unknown so they will be recalculated.</param>
    void Update(int lastUpdateUserId, int customerId, IntervalsNS.Interval interval, bool setAllCompletionStatusesToUnknown);
  }
}
