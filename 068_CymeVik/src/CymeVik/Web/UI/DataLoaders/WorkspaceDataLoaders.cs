/*
 * Binds WorkspaceManager and UserSearcherManager methods to public static Function delegate fields
 * covering charts, data sets, data views, files, projects, reports, tables, workspaces and
 * workspace users. Most take a single int, and every field can be reassigned because none is
 * readonly.
 */
using System.Collections.Generic;
using CymeVik.Business.Entities;
using CymeVik.Business.Managers;
using CymeVik.Business.User;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.DataLoaders
{
	public static class WorkspaceDataLoaders
	{
		public static Function<int, ChartDefinition> Chart = WorkspaceManager.GetChartDefinition;
		public static Function<int, List<ChartDefinitionForDisplay>> ChartListWithHasData = WorkspaceManager.GetChartDefinitionListWithHasData;
		public static Function<int, List<WorkspaceDataSet>> DataSetList = WorkspaceManager.GetWorkspaceDataSetList;
		/// <summary>
		/// The bool is passed straight to GetDataViewDefinition; the template processor calls that
		/// method with false.
		/// </summary>
		public static Function<int, bool, DataViewDefinition> DataView = WorkspaceManager.GetDataViewDefinition;
		public static Function<int, List<DataViewDefinitionForDisplay>> DataViewList = WorkspaceManager.GetDataViewDefinitionList;
		public static Function<int, List<DataViewDefinitionForDisplay>> DataViewListWithHasData = WorkspaceManager.GetDataViewDefinitionListWithHasData;
		public static Function<int, FileDefinition> File = WorkspaceManager.GetFileDefinition;
		public static Function<int, List<FileDefinition>> FileListWithHasData = WorkspaceManager.GetFileDefinitionWithHasData;
		public static Function<int, List<WorkspaceProject>> ProjectList = WorkspaceManager.GetWorkspaceProjectList;
		/// <summary>
		/// The bool goes through to GetReportDefinition; the report renderer calls that method with
		/// false.
		/// </summary>
		public static Function<int, bool, ReportDefinition> Report = WorkspaceManager.GetReportDefinition;
		/// <summary>
		/// Unlike the other list loaders, this one returns reports as IPublishableEntity rather
		/// than a display type.
		/// </summary>
		public static Function<int,List<IPublishableEntity>> ReportList = WorkspaceManager.GetReportDefinitionListForDisplay;
		public static Function<int, TableDefinition> Table = WorkspaceManager.GetTableDefinition;
		public static Function<int, List<TableDefinitionForDisplay>> TableListWithHasData = WorkspaceManager.GetTableDefinitionListWithHasData;
		public static Function<int, Workspace> Workspace = WorkspaceManager.GetWorkspace;
		public static Function<int, List<WorkspaceUsers>> UserList = WorkspaceManager.GetWorkspaceUsersList;
		public static Function<int, int, List<Workspace>> WorkspaceList = WorkspaceManager.GetWorkspaces;
		/// <summary>
		/// Returns an IUserSearcher built from two ints rather than an entity or list.
		/// </summary>
		public static Function<int, int, IUserSearcher> UserSearcher = UserSearcherManager.GetWorkspaceUserSearcher;
	}
}
