/*
 * Upgrades a raw export archive, opened as a SharpZipLib ZipFile, by adding one column to the
 * existing Document table and then creating twenty-four new tables. Each new table is two zip
 * entries handed to RawUpgradeUtils.AddFile. The first is a ".csv" holding only a comma-separated
 * header line, so the table starts with no rows. The second is a matching ".csv.dt" that describes
 * each column as ColumnName,ColumnSize,DataTypeName. Tables refer to one another through GlobalId
 * columns of type uniqueidentifier and size 16. The only state the steps share is the zip file
 * passed down from Upgrade, and each step writes entries under its own names.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	public static class UpgradeTo3Point4Point03
	{
		/// <summary>
		/// Sole public entry point. No step here opens, commits or closes the archive; that is left
		/// to the caller and RawUpgradeUtils.
		/// </summary>
		public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Document is the only table altered rather than created. Its new
			// FileDefinitionGlobalId column refers to the GlobalId of the FileDefinition table
			// that is created further down. Each call writes distinct entry names, so no step
			// reads what another step writes.
			AddFileDefinitionGlobalIdToDocument(zipFile);
			// From here on, each call creates one table from two literal strings.
			Workspace(zipFile);
			WorkspaceProject(zipFile);
			WorkspaceUser(zipFile);
			FileDefinition(zipFile);
			MedicationGroup(zipFile);
			MedicationGroupMedication(zipFile);
			OutputIntervalGroup(zipFile);
			OutputInterval(zipFile);
			Filter(zipFile);
			FilterVariable(zipFile);
			DataSet(zipFile);
			DataSetInterval(zipFile);
			DataSetOutputVariable(zipFile);
			DataSetInputVariable(zipFile);
			RecodedVariableValue(zipFile);
			RecodedVariableValueElement(zipFile);
			DataViewDefinition(zipFile);
			DataViewItemDefinition(zipFile);
			DataViewItemDefinitionFilterOutputVariable(zipFile);
			GroupByOutputVariable(zipFile);
			TableDefinition(zipFile);
			ReportDefinition(zipFile);
			ReportDefinitionCode(zipFile);
			ReportDefinitionUser(zipFile);
		}

		/// <summary>
		/// A join table pairing a report definition with a user. It has no GlobalId of its own, so
		/// a row is identified only by its two references.
		/// </summary>
		private static void ReportDefinitionUser(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinitionUser.csv",
				@"ReportDefinitionGlobalId,UserGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinitionUser.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nReportDefinitionGlobalId,16,uniqueidentifier\r\nUserGlobalId,16,uniqueidentifier\r\n");
		}

		/// <summary>
		/// Each row carries a Code (varchar, 80) and six GlobalId references: workspace, report,
		/// chart, data view, file and table definitions.
		/// </summary>
		private static void ReportDefinitionCode(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinitionCode.csv",
				@"Code,WorkspaceGlobalId,ReportDefinitionGlobalId,ChartDefinitionGlobalId,DataViewDefinitionGlobalId,FileDefinitionGlobalId,TableDefinitionGlobalId");

			// The .dt rows list the columns in the same order as the .csv header, as every table
			// in this upgrade does. Adding or renaming a column therefore needs matching edits to
			// both strings.
			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinitionCode.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nCode,80,varchar\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nReportDefinitionGlobalId,16,uniqueidentifier\r\nChartDefinitionGlobalId,16,uniqueidentifier\r\nDataViewDefinitionGlobalId,16,uniqueidentifier\r\nFileDefinitionGlobalId,16,uniqueidentifier\r\nTableDefinitionGlobalId,16,uniqueidentifier\r\n");
		}

		private static void ReportDefinition(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Margins and header and footer heights are stored as varchar(20) text, not numbers.
			// PageOrientationId, PageSizeId and FooterHorizontalTextAlignmentId are 4-byte ints.
			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinition.csv",
				@"IsPublic,IsPublished,ReportDefinitionName,Description,MarginBottom,MarginLeft,MarginRight,MarginTop,PageOrientationId,PageSizeId,HeaderHeight,FooterHeight,FooterHorizontalTextAlignmentId,HeaderTemplate,Template,ExecutableTemplate,FooterTemplate,GlobalId,WorkspaceGlobalId");

			// The four template columns use size 2147483647, which equals int.MaxValue. IsPublic
			// and IsPublished are tinyint of size 1, as in Workspace, whereas most other flags in
			// this upgrade are bit.
			RawUpgradeUtils.AddFile(
				zipFile,
				"ReportDefinition.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nIsPublic,1,tinyint\r\nIsPublished,1,tinyint\r\nReportDefinitionName,80,varchar\r\nDescription,500,varchar\r\nMarginBottom,20,varchar\r\nMarginLeft,20,varchar\r\nMarginRight,20,varchar\r\nMarginTop,20,varchar\r\nPageOrientationId,4,int\r\nPageSizeId,4,int\r\nHeaderHeight,20,varchar\r\nFooterHeight,20,varchar\r\nFooterHorizontalTextAlignmentId,4,int\r\nHeaderTemplate,2147483647,varchar\r\nTemplate,2147483647,varchar\r\nExecutableTemplate,2147483647,varchar\r\nFooterTemplate,2147483647,varchar\r\nGlobalId,16,uniqueidentifier\r\nWorkspaceGlobalId,16,uniqueidentifier\r\n");
		}

		private static void TableDefinition(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// A table definition belongs to a workspace and points at one data view through
			// DataViewDefinitionGlobalId. NullValueIndicator is varchar(20).
			RawUpgradeUtils.AddFile(
				zipFile,
				"TableDefinition.csv",
				@"TableLayoutTypeId,Code,TableDefinitionName,Description,NullValueIndicator,GlobalId,WorkspaceGlobalId,DataViewDefinitionGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"TableDefinition.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nTableLayoutTypeId,4,int\r\nCode,80,varchar\r\nTableDefinitionName,80,varchar\r\nDescription,500,varchar\r\nNullValueIndicator,20,varchar\r\nGlobalId,16,uniqueidentifier\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nDataViewDefinitionGlobalId,16,uniqueidentifier\r\n");
		}

		private static void GroupByOutputVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// This table has no GlobalId of its own. A row names its output variable by both
			// DataSetGlobalId and DataSetOutputVariableGlobalId. It also names its data view item
			// by both DataViewDefinitionGlobalId and DataViewItemDefinitionGlobalId. DisplayName
			// is 120, the same size as in DataViewItemDefinition and DataSetOutputVariable.
			RawUpgradeUtils.AddFile(
				zipFile,
				"GroupByOutputVariable.csv",
				@"DataSetGlobalId,DataSetOutputVariableGlobalId,DataViewDefinitionGlobalId,DataViewItemDefinitionGlobalId,GroupByTypeId,DisplayName,DisplayOrder");

			RawUpgradeUtils.AddFile(
				zipFile,
				"GroupByOutputVariable.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nDataSetGlobalId,16,uniqueidentifier\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\nDataViewDefinitionGlobalId,16,uniqueidentifier\r\nDataViewItemDefinitionGlobalId,16,uniqueidentifier\r\nGroupByTypeId,4,int\r\nDisplayName,120,varchar\r\nDisplayOrder,4,int\r\n");
		}

		private static void DataViewItemDefinitionFilterOutputVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// A join table linking a data view item to output variables, each identified by both
			// its own id and its data set's id. DataExportName is varchar(80), matching
			// DataSetOutputVariable.DataExportName.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewItemDefinitionFilterOutputVariable.csv",
				@"DataViewItemDefinitionGlobalId,DataSetOutputVariableGlobalId,DataSetGlobalId,DataExportName");

			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewItemDefinitionFilterOutputVariable.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nDataViewItemDefinitionGlobalId,16,uniqueidentifier\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\nDataSetGlobalId,16,uniqueidentifier\r\nDataExportName,80,varchar\r\n");
		}

		private static void DataViewItemDefinition(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Filter here is a varchar(2000) column. DecimalPoints and DecimalPoints2 are separate
			// 4-byte ints. The row points back to its view and to one output variable of one data
			// set.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewItemDefinition.csv",
				@"AggregationMethodTypeId,DisplayName,DisplayOrder,DecimalPoints,DecimalPoints2,Description,Filter,GlobalId,DataViewDefinitionGlobalId,DataSetGlobalId,DataSetOutputVariableGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewItemDefinition.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nAggregationMethodTypeId,4,int\r\nDisplayName,120,varchar\r\nDisplayOrder,4,int\r\nDecimalPoints,4,int\r\nDecimalPoints2,4,int\r\nDescription,500,varchar\r\nFilter,2000,varchar\r\nGlobalId,16,uniqueidentifier\r\nDataViewDefinitionGlobalId,16,uniqueidentifier\r\nDataSetGlobalId,16,uniqueidentifier\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\n");
		}

		private static void DataViewDefinition(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Each data view belongs to a workspace and reads from exactly one DataSet through
			// DataSetGlobalId.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewDefinition.csv",
				@"Code,DataViewDefinitionName,Description,GlobalId,WorkspaceGlobalId,DataSetGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"DataViewDefinition.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nCode,80,varchar\r\nDataViewDefinitionName,80,varchar\r\nDescription,500,varchar\r\nGlobalId,16,uniqueidentifier\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nDataSetGlobalId,16,uniqueidentifier\r\n");
		}

		private static void RecodedVariableValueElement(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// BeginValue and EndValue are decimal with size 17, the same type as the
			// RecodedVariableValue column they belong to. A row links to its parent through
			// RecodedVariableValueGlobalId and repeats the output variable's id.
			RawUpgradeUtils.AddFile(
				zipFile,
				"RecodedVariableValueElement.csv",
				@"BeginValue,EndValue,DataSetOutputVariableGlobalId,RecodedVariableValueGlobalId,CurrentVariablePickListElementGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"RecodedVariableValueElement.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nBeginValue,17,decimal\r\nEndValue,17,decimal\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\nRecodedVariableValueGlobalId,16,uniqueidentifier\r\nCurrentVariablePickListElementGlobalId,16,uniqueidentifier\r\n");
		}

		private static void RecodedVariableValue(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// The first column shares its name with the table, RecodedVariableValue, and both
			// strings use that name. It is a decimal column and not a repeated table name.
			RawUpgradeUtils.AddFile(
				zipFile,
				"RecodedVariableValue.csv",
				@"RecodedVariableValue,DisplayName,DisplayOrder,IsMissingValue,GlobalId,DataSetOutputVariableGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"RecodedVariableValue.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nRecodedVariableValue,17,decimal\r\nDisplayName,256,varchar\r\nDisplayOrder,4,int\r\nIsMissingValue,1,tinyint\r\nGlobalId,16,uniqueidentifier\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\n");
		}

		private static void DataSetInputVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// DataSetVariableAlias is varchar of size 5, matching FilterVariable. IsInCalculation
			// and ProjectIdFkIsNull are bit flags. The remaining GlobalId columns reference
			// intervals, medications, medication groups and current variables.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataSetInputVariable.csv",
				@"CategoryId,SystemVariableId,DataSetVariableAlias,IsInCalculation,ProjectIdFkIsNull,DataSetGlobalId,DataSetOutputVariableGlobalId,MedicationGlobalId,MedicationGroupGlobalId,CurrentVariableGlobalId,IntervalGlobalId,OutputIntervalGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"DataSetInputVariable.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nCategoryId,4,int\r\nSystemVariableId,4,int\r\nDataSetVariableAlias,5,varchar\r\nIsInCalculation,1,bit\r\nProjectIdFkIsNull,1,bit\r\nDataSetGlobalId,16,uniqueidentifier\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier\r\nMedicationGlobalId,16,uniqueidentifier\r\nMedicationGroupGlobalId,16,uniqueidentifier\r\nCurrentVariableGlobalId,16,uniqueidentifier\r\nIntervalGlobalId,16,uniqueidentifier\r\nOutputIntervalGlobalId,16,uniqueidentifier\r\n");
		}

		private static void DataSetOutputVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataSetOutputVariable.csv",
				@"OutputVariableTypeId,IncludeMissingValues,ApplyIntervalsMethodId,DisplayOrder,DisplayName,DataExportName,Description,ScriptLanguageId,Expression,UserDefinedFunctions,GlobalId,DataSetGlobalId");
			
			// Expression is capped at 500 characters, while UserDefinedFunctions uses size
			// 2147483647 (int.MaxValue).
			RawUpgradeUtils.AddFile(
				zipFile, 
				"DataSetOutputVariable.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nOutputVariableTypeId,4,int\r\nIncludeMissingValues,1,bit\r\nApplyIntervalsMethodId,4,int\r\nDisplayOrder,4,int\r\nDisplayName,120,varchar\r\nDataExportName,80,varchar\r\nDescription,500,varchar\r\nScriptLanguageId,4,int\r\nExpression,500,varchar\r\nUserDefinedFunctions,2147483647,varchar\r\nGlobalId,16,uniqueidentifier\r\nDataSetGlobalId,16,uniqueidentifier\r\n");
		}

		private static void DataSetInterval(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// A join table of three GlobalId references with no columns of its own.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataSetInterval.csv",
				@"DataSetGlobalId,IntervalGlobalId,OutputIntervalGlobalId");

			// This text stops right after its last row with no trailing CRLF. The .dt strings from
			// here down to Workspace are all written this way, while the tables above end every
			// row with one.
			RawUpgradeUtils.AddFile(
				zipFile, 
				"DataSetInterval.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nDataSetGlobalId,16,uniqueidentifier\r\nIntervalGlobalId,16,uniqueidentifier\r\nOutputIntervalGlobalId,16,uniqueidentifier");
		}

		private static void DataSet(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Eight bit flags are followed by four GlobalIds. A data set has its own id and points
			// to one Filter, one workspace and one OutputIntervalGroup.
			RawUpgradeUtils.AddFile(
				zipFile,
				"DataSet.csv",
				@"DataSetName,Description,CollapseIntervals,IncludeOnlyEnrolledSubjects,IncludeSubjectsWithNoEncounters,IsForAllFixedIntervals,OnlyIncludeEncountersThatOccurred,ShowCategoricalVariableValue,UseCodeForColumnName,ValidatedDataOnly,GlobalId,FilterGlobalId,WorkspaceGlobalId,OutputIntervalGroupGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"DataSet.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nDataSetName,80,varchar\r\nDescription,500,varchar\r\nCollapseIntervals,1,bit\r\nIncludeOnlyEnrolledSubjects,1,bit\r\nIncludeSubjectsWithNoEncounters,1,bit\r\nIsForAllFixedIntervals,1,bit\r\nOnlyIncludeEncountersThatOccurred,1,bit\r\nShowCategoricalVariableValue,1,bit\r\nUseCodeForColumnName,1,bit\r\nValidatedDataOnly,1,bit\r\nGlobalId,16,uniqueidentifier\r\nFilterGlobalId,16,uniqueidentifier\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nOutputIntervalGroupGlobalId,16,uniqueidentifier");
		}

		private static void FilterVariable(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Holds the same reference columns as DataSetInputVariable but is keyed by
			// FilterGlobalId rather than DataSetGlobalId. The column order differs between the
			// two, so a header cannot be copied from one to the other.
			RawUpgradeUtils.AddFile(
				zipFile,
				"FilterVariable.csv",
				@"FilterGlobalId,IntervalGlobalId,OutputIntervalGlobalId,MedicationGlobalId,MedicationGroupGlobalId,CurrentVariableGlobalId,CategoryId,DataSetVariableAlias,SystemVariableId");

			RawUpgradeUtils.AddFile(
				zipFile,
				"FilterVariable.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nFilterGlobalId,16,uniqueidentifier\r\nIntervalGlobalId,16,uniqueidentifier\r\nOutputIntervalGlobalId,16,uniqueidentifier\r\nMedicationGlobalId,16,uniqueidentifier\r\nMedicationGroupGlobalId,16,uniqueidentifier\r\nCurrentVariableGlobalId,16,uniqueidentifier\r\nCategoryId,4,int\r\nDataSetVariableAlias,5,varchar\r\nSystemVariableId,4,int");
		}

		private static void Filter(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// RawWhereClause and WhereClause both use size 2147483647 (int.MaxValue). A filter
			// points at an OutputIntervalGroup and carries an IsForSubjectVariablesOnly bit.
			RawUpgradeUtils.AddFile(
				zipFile,
				"Filter.csv",
				@"GlobalId,OutputIntervalGroupGlobalId,IsForSubjectVariablesOnly,FilterName,Description,RawWhereClause,WhereClause");

			RawUpgradeUtils.AddFile(
				zipFile,
				"Filter.csv.dt",
				"ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nOutputIntervalGroupGlobalId,16,uniqueidentifier\r\nIsForSubjectVariablesOnly,1,bit\r\nFilterName,80,varchar\r\nDescription,500,varchar\r\nRawWhereClause,2147483647,varchar\r\nWhereClause,2147483647,varchar");
		}

		private static void OutputInterval(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Each offset appears twice. It is stored once as a time-unit name (varchar 80) with
			// an int count, and once as seconds in a bigint of size 8. For example,
			// TimeUnitsFromBaseline pairs with SecondsFromBaseline, and MaxTimeUnitsBeforeInterval
			// pairs with MaxSecondsBeforeInterval.
			RawUpgradeUtils.AddFile(
				zipFile,
				"OutputInterval.csv",
				@"GlobalId,OutputIntervalGroupGlobalId,IntervalName,IsBaseline,FromBaselineTimeUnit,TimeUnitsFromBaseline,MaxBeforeAfterTimeUnit,MaxTimeUnitsBeforeInterval,MaxTimeUnitsAfterInterval,SecondsFromBaseline,MaxSecondsBeforeInterval,MaxSecondsAfterInterval");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"OutputInterval.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nOutputIntervalGroupGlobalId,16,uniqueidentifier\r\nIntervalName,80,varchar\r\nIsBaseline,1,bit\r\nFromBaselineTimeUnit,80,varchar\r\nTimeUnitsFromBaseline,4,int\r\nMaxBeforeAfterTimeUnit,80,varchar\r\nMaxTimeUnitsBeforeInterval,4,int\r\nMaxTimeUnitsAfterInterval,4,int\r\nSecondsFromBaseline,8,bigint\r\nMaxSecondsBeforeInterval,8,bigint\r\nMaxSecondsAfterInterval,8,bigint");
		}

		private static void OutputIntervalGroup(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Has no WorkspaceGlobalId. Its GlobalId is referenced by OutputInterval, Filter and
			// DataSet.
			RawUpgradeUtils.AddFile(
				zipFile,
				"OutputIntervalGroup.csv",
				@"IntervalGroupName,UseAllFixedIntervals,GlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"OutputIntervalGroup.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nIntervalGroupName,80,varchar\r\nUseAllFixedIntervals,1,bit\r\nGlobalId,16,uniqueidentifier");
		}

		private static void MedicationGroupMedication(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Joins a medication group to medications, with a Multiplier stored as decimal of size
			// 17.
			RawUpgradeUtils.AddFile(
				zipFile,
				"MedicationGroupMedication.csv",
				@"MedicationGroupGlobalId,MedicationGlobalId,Multiplier");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"MedicationGroupMedication.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nMedicationGroupGlobalId,16,uniqueidentifier\r\nMedicationGlobalId,16,uniqueidentifier\r\nMultiplier,17,decimal");
		}

		private static void MedicationGroup(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// UnitOfMeasure is varchar(20). GlobalId is the target of MedicationGroupGlobalId in
			// the medication join, filter and input-variable tables.
			RawUpgradeUtils.AddFile(
				zipFile,
				"MedicationGroup.csv",
				@"MedicationGroupName,DataExportName,UnitOfMeasure,Description,GlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"MedicationGroup.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nMedicationGroupName,80,varchar\r\nDataExportName,80,varchar\r\nUnitOfMeasure,20,varchar\r\nDescription,500,varchar\r\nGlobalId,16,uniqueidentifier");
		}

		private static void FileDefinition(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Its GlobalId is the target both of Document's new column and of
			// ReportDefinitionCode.FileDefinitionGlobalId.
			RawUpgradeUtils.AddFile(
				zipFile,
				"FileDefinition.csv",
				@"GlobalId,WorkspaceGlobalId,Code,FileDefinitionName,Description");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"FileDefinition.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nCode,80,varchar\r\nFileDefinitionName,80,varchar\r\nDescription,500,varchar");
		}

		private static void WorkspaceUser(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// A join table pairing workspaces with users, mirroring ReportDefinitionUser.
			RawUpgradeUtils.AddFile(
				zipFile,
				"WorkspaceUser.csv",
				@"WorkspaceGlobalId,UserGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"WorkspaceUser.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nWorkspaceGlobalId,16,uniqueidentifier\r\nUserGlobalId,16,uniqueidentifier");
		}

		private static void WorkspaceProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Both the header and the .dt hold a single column, WorkspaceGlobalId.
			RawUpgradeUtils.AddFile(
				zipFile,
				"WorkspaceProject.csv",
				@"WorkspaceGlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"WorkspaceProject.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nWorkspaceGlobalId,16,uniqueidentifier");
		}

		private static void Workspace(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// WorkspaceName is varchar(250), wider than the 80 used for most other name columns in
			// this upgrade.
			RawUpgradeUtils.AddFile(
				zipFile,
				"Workspace.csv",
				@"IsActive,IsPublic,WorkspaceName,Description,GlobalId");

			RawUpgradeUtils.AddFile(
				zipFile, 
				"Workspace.csv.dt", 
				"ColumnName,ColumnSize,DataTypeName\r\nIsActive,1,tinyint\r\nIsPublic,1,tinyint\r\nWorkspaceName,250,varchar\r\nDescription,500,varchar\r\nGlobalId,16,uniqueidentifier");
		}

		private static void AddFileDefinitionGlobalIdToDocument(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
		{
			// Declares the column in Document.csv.dt with the size and type strings ("16",
			// "uniqueidentifier") that the new tables use for GlobalId references. The size is
			// passed as text, not as a number.
			RawUpgradeUtils.AddColumnDefinition(zipFile, "Document.csv.dt", "FileDefinitionGlobalId", "16", "uniqueidentifier");
			// Uses the same column name as the definition call. Changing one name without the
			// other would leave Document.csv and its .dt describing different columns.
			RawUpgradeUtils.AddColumnOfData(zipFile, "Document.csv", "FileDefinitionGlobalId", "");
		}
	}
}
