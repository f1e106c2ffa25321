/*
 * Holds fixed English help sentences, one per kind of entity or page, under PascalCase member
 * names. Several names match the image prefixes in ConstantsNewUIImages, such as Project,
 * Workspace, DataSet and GroupBy, so a description and its icon can be paired by name. As const
 * strings, these values are compiled into every caller, so any wording change needs the
 * referencing assemblies rebuilt.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class ConstantsEntityDescriptions
	{
        /// <summary>
        /// Every value that has more than one sentence separates its sentences with two spaces;
        /// code that compares or searches these texts by exact phrase must keep that spacing.
        /// </summary>
        public const string AssignProject = "You can assign projects to a workspace.  This allows you to create Project tasks that are managed in this workspace.";
        public const string AssignUser = "You can assign other users access to your workspace.  This allows multiple people to collaborate on projects.";
        public const string CalculatedVariable = "Calculated variables can be used to transform existing variables in your project without having to actually change the variables value.";
        public const string ChartDefinition = "Charts are used to visualize items from a data view.  These charts can then be included in reports.";
        /// <summary>
        /// The formats named here, Excel, SAS and SPSS, are only part of the ConstantsExport output
        /// types, which also include Word, PDF, HTML and a zipped SAS form; this text does not
        /// change when those types change.
        /// </summary>
        public const string DataSet = "Data Sets allow you to create virtual tables of data contained in your project.  These tables can be exported to Excel, SAS, or SPSS, or they can be used in a workspace.";
        public const string DataSetExport = "Data Sets can be exported to a variety of different formats.  This can be used for simple reporting or for getting data into your statistical package for analysis.";
        public const string DataSetVariable = "Variables from your project can be added to a data set.  In addition to existing variables, you can create calculated varialbes as well as recode categorical variables.";
        public const string DataViewDefinition = "Data Views represent a summarization of a data set and are used in tables and charts.  You create data views that represent the data you want to report on.";
        public const string DataViewItemDefinition = "Data Views items are a summarization of a single variable from a data set.";
        public const string DescriptiveStatistics = "Descriptive Statistics provide basic distribution and range information as well as the ability drill down into outlier identification and histograms.";
        public const string FileDefinition = "Files can be uploaded to a workspace for general storage and sharing.  If the file is an image, it may be referenced in a report.";
        public const string GroupBy = "Group Bys allow you to specify subgroups that should be aggregated together.  They can be applied at a data view level, to a specific item at the item level.";
        public const string Home = "The home page is used to manage your daily tasks and perform subject searches.";
        public const string Project = "A project is typically a study or patient registry.  Subjects can be enrolled into projects.";
        public const string ReportDefinition = "Reports are a way of pulling tables, charts, and files together into a single report.  A report can be a regular report, manuscript, grant, or poster.";
        /// <summary>
        /// Reports and Home describe pages rather than single entities, unlike ReportDefinition,
        /// which describes one report.
        /// </summary>
        public const string Reports = "The reports page displays a list of all standard reports as well as workspace reports that have been made public.";
        public const string SubjectDataImport = "You can use an excel spreadsheet to import data into CymeVik.";
        public const string TableDefinition = "Tables are used to apply a formatting to a Data View.  These tables can then be included in reports.";
        public const string Task = "Tasks can be used to manage the process of creating and maintaining a workspace.";
        public const string Workbench = "The Workbench allows you to create workspaces to produce such things as Grants, Manuscripts, Reports, etc.";
        public const string Workspace = "A Workspace allows you to create items such as Grants, Manuscripts, Reports, ect.";
        /// <summary>
        /// WorkspaceProjects and AssignProject both deal with projects in a workspace, but they are
        /// separate keys with different texts, so edit each one on its own.
        /// </summary>
        public const string WorkspaceProjects = "This is the list of projects associated with this workspace.  This controls which users can be assigned and which projects tasks can be assigned to.";
	}
}
