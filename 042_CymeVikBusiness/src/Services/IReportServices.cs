/*
 * Declares report access for a project: delete a template, run an encounter report, and list
 * interval, project or universal reports as descriptive entities.
 */
using System.Collections.Generic;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IReportServices
	{
		void Delete(int userId, int reportTemplateId);

		CymeVikReport GetEncounterReport(int customerId, int projectId, int encounterId);

		List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId, bool excludeIfNotAllowedForSubject);

		/// <summary>
		/// Project reports are listed per user and returned as WorkspaceDescriptiveEntity rather
		/// than IDescriptiveEntity.
		/// </summary>
		List<WorkspaceDescriptiveEntity> GetProjectReports(int userId, int projectId);

		List<IDescriptiveEntity> GetUniversalReports(int projectId, bool excludeIfNotAllowedForSubject);
	}
}
