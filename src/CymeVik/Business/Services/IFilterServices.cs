using CymeVik.Common.Core.Entities;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Filter lookup per user and project.
  /// </summary>
  public interface IFilterServices
  {
    /// <summary>
    /// Gets a filter list based on the interval (full or limited) and anything else user/project/intervalgroup specific.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="projectId">The project id.</param>
    /// <param name="outputIntervalGroupId">If this is null, the filters with default interval output group will be fetched.  If it has a value, the filters for that interval output group will be fetched.</param>
    /// <returns>A list of descriptive or IsKeyedBySubjectsCustomers entity for the filters available</returns>
    IEnumerable<IEntity> GetFilters(int userId, int projectId, int? outputIntervalGroupId);
  }
}
