using System.Collections.Generic;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Business.Workspaces.Tables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Retrieves and processes the data associated with various presentations in a workspace such as <see cref="TableDefinition"/>.
    /// </summary>
    public interface IWorkspaceServices
    {
        /// <summary>
        /// Adds a user assignment.
        /// </summary>
        void AddUserAssignment(int userId, int workspaceId);

        /// <summary>
        /// Deletes a user assignment.
        /// </summary>
        void DeleteUserAssignment(int userId, int workspaceId);

        /// <summary>
        /// Gets the customer workspaces.
        /// </summary>
        IEnumerable<Workspace> GetCustomerWorkspaces(int customerId);

        /// <summary>
        /// Gets the user's <see cref="Workspace"/>s.
        /// </summary>
        IEnumerable<Workspace> GetUserWorkspaces(int userId);

        /// <summary>
        /// Retrieves source data based upon <paramref name="reportDefinitionId"/> and produces a report file based upon
        /// associated template file.
        /// </summary>
        CymeVikReport GenerateReport(int reportDefinitionId, IWorkspaceReportProcessor processor);
    }
}
