/*
 * Declares report operations for a project: deleting a report template for a user, building the
 * report for one encounter, and listing interval, universal and project reports.
 */
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services around CymeVikReport objects.
  /// </summary>
  public interface IReportServices
  {
    void Delete(int userId, int reportTemplateId);

    CymeVikReport GetEncounterReport(int customerId, int projectId, int encounterId);
    
    /// <summary>
    /// Shares excludeIfNotAllowedForSubject with GetUniversalReports; both return descriptive
    /// entities rather than full reports.
    /// </summary>
    List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId, bool excludeIfNotAllowedForSubject);
    
    List<WorkspaceDescriptiveEntity> GetProjectReports(int userId, int projectId);
    
    List<IDescriptiveEntity> GetUniversalReports(int projectId, bool excludeIfNotAllowedForSubject);
  }
}
