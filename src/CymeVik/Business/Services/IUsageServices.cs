using CymeVik.Business.Projects;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services dealing with usage reports.
  /// </summary>
  public interface IUsageServices
  {
    /// <summary>
    /// Gets counts of various usages for a given project:
    /// NumberOfSites,
    /// NumberOfSubjects,
    /// NumberOfScreenedSubjects,
    /// NumberOfUserInvitedSubjects,
    /// NumberOfPortals,
    /// NumberOfLabs,
    /// NumberOfLabUnits,
    /// NumberOfIntervals,
    /// NumberOfIntervalGroups,
    /// NumberOfIntervalVariableGroups,
    /// NumberOfVariableGroups,
    /// NumberOfVariables
    /// NumberOfVariableValues,
    /// NumberOfMedications,
    /// NumberOfMedicationLogEntries,
    /// NumberOfSubjectEnteredMedications,
    /// NumberOfReportTemplates,
    /// NumberOfSubjectDataExports
    /// </summary>
    ProjectUsageSummary GetProjectSummary(int projectId);
  }
}
