using CymeVik.Business.Randomization;
using CymeVik.Data.Core;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Randomization treatment groups.
  /// </summary>
  public interface IRandomizationServices
  {
    /// <summary>
    /// Gets a treatment group.
    /// </summary>
    /// <param name="treatmentGroupId">The treatment group to look fo.</param>
    /// <param name="context">The SqlContext to work under.</param>
    /// <returns>Null or a treatment group.</returns>
    TreatmentGroup GetTreatmentGroup(int treatmentGroupId, SqlContext context);

    /// <summary>
    /// Gets a treatment group list for a project.
    /// </summary>
    /// <param name="projectId">The project to retrieve information about.</param>
    /// <param name="context">The SqlContext to work under.</param>
    IList<TreatmentGroup> GetTreatmentGroups(int projectId, SqlContext context);
  }
}
