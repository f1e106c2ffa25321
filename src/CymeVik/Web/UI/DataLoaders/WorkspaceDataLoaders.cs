/*
 * Exposes workspace queries as static Function objects, almost all of them wrapping one
 * WorkspaceManager method each. The type arguments list the parameters first and the result last.
 * Most definition kinds have a single-item loader beside one or more list loaders. Each field is
 * created once, on first use of the class, and is then shared by every caller.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Users;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.FunctionInvoker;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class WorkspaceDataLoaders
    {
        public static Function<int, ChartDefinition> Chart =
                new Function<int, ChartDefinition>(WorkspaceManager.GetChartDefinition);

        /// <summary>
        /// ChartListWithHasData, DataViewListWithHasData, FileListWithHasData and
        /// TableListWithHasData each call the WithHasData form of their manager query; DataViewList
        /// is the only one of these that also has a plain list loader here.
        /// </summary>
        public static Function<int, List<ChartDefinitionForDisplay>> ChartListWithHasData =
                new Function<int, List<ChartDefinitionForDisplay>>(WorkspaceManager.GetChartDefinitionListWithHasData);

        public static Function<int, List<WorkspaceDataSet>> DataSetList =
                new Function<int, List<WorkspaceDataSet>>(WorkspaceManager.GetWorkspaceDataSetList);

        /// <summary>
        /// Has the same input and result type as DataSetList but calls a different manager query,
        /// so swapping the two fields changes which data sets come back without any compile error.
        /// </summary>
        public static Function<int, List<WorkspaceDataSet>> DataSetWithOnlyFixedIntervalsList =
                new Function<int, List<WorkspaceDataSet>>(WorkspaceManager.GetWorkspaceDataSetWithOnlyFixedIntervalsList);

        /// <summary>
        /// DataView and Report take an extra bool that is passed straight to the manager; the other
        /// single-definition loaders take only an int.
        /// </summary>
        public static Function<int, bool, DataViewDefinition> DataView =
                new Function<int, bool, DataViewDefinition>(WorkspaceManager.GetDataViewDefinition);

        public static Function<int, List<DataViewDefinitionForDisplay>> DataViewList =
                new Function<int, List<DataViewDefinitionForDisplay>>(WorkspaceManager.GetDataViewDefinitionList);

        public static Function<int, List<DataViewDefinitionForDisplay>> DataViewListWithHasData =
                new Function<int, List<DataViewDefinitionForDisplay>>(WorkspaceManager.GetDataViewDefinitionListWithHasData);

        public static Function<int, FileDefinition> File =
                new Function<int, FileDefinition>(WorkspaceManager.GetFileDefinition);

        public static Function<int, List<FileDefinition>> FileListWithHasData =
                new Function<int, List<FileDefinition>>(WorkspaceManager.GetFileDefinitionWithHasData);

        public static Function<int, List<WorkspaceProject>> ProjectList =
                new Function<int, List<WorkspaceProject>>(WorkspaceManager.GetWorkspaceProjectList);

        public static Function<int, bool, ReportDefinition> Report =
                new Function<int, bool, ReportDefinition>(WorkspaceManager.GetReportDefinition);

        /// <summary>
        /// Returns the reports as IPublishableEntity from Common.Core.Entities rather than as a
        /// report definition type.
        /// </summary>
        public static Function<int, List<IPublishableEntity>> ReportList =
                new Function<int, List<IPublishableEntity>>(WorkspaceManager.GetReportDefinitionListForDisplay);

        public static Function<int, TableDefinition> Table =
                new Function<int, TableDefinition>(WorkspaceManager.GetTableDefinition);

        public static Function<int, List<TableDefinitionForDisplay>> TableListWithHasData =
                new Function<int, List<TableDefinitionForDisplay>>(WorkspaceManager.GetTableDefinitionListWithHasData);

        public static Function<int, Workspace> Workspace =
            new Function<int, Workspace>(WorkspaceManager.GetWorkspace);

        public static Function<int, List<WorkspaceUser>> UserList =
                new Function<int, List<WorkspaceUser>>(WorkspaceManager.GetWorkspaceUsersList);

        /// <summary>
        /// The third parameter is a nullable int, so callers may pass null through to
        /// GetWorkspaces.
        /// </summary>
        public static Function<int, int, int?, List<DisplayWorkspace>> WorkspaceList =
            new Function<int, int, int?, List<DisplayWorkspace>>(WorkspaceManager.GetWorkspaces);

        /// <summary>
        /// This is the only loader here not backed by WorkspaceManager; it comes from
        /// UserSearcherManager and returns an IUserSearcher.
        /// </summary>
        public static Function<int, int, IUserSearcher> UserSearcher =
                        new Function<int, int, IUserSearcher>(UserSearcherManager.GetWorkspaceUserSearcher);
    }
}
