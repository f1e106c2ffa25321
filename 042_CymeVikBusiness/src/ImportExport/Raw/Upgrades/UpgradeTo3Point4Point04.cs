/*
 * Extends a raw export archive by adding twelve empty tables. Each table is written as a data CSV
 * holding only its header row, plus a companion ".csv.dt" file with one
 * ColumnName,ColumnSize,DataTypeName line per column. Upgrade calls one private builder per table,
 * and each builder makes two RawUpgradeUtils.AddFile calls that each commit their own zip update,
 * so a full run makes 24 commits. In every builder the header and the definition rows name the
 * same columns in the same order. Sizes are byte widths for uniqueidentifier (16), int (4),
 * tinyint (1) and datetime (8), and character lengths for varchar.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point04
    {
        /// <summary>
        /// None of the builders reads from the archive, so their order decides only the sequence of
        /// commits, not the contents of any entry.
        /// </summary>
        public static void Upgrade(ZipFile zipFile)
        {
            OutputIntervalGroupInterval(zipFile);
            ChartDefinition(zipFile);
            ChartItemDefinition(zipFile);
            ChartItemGroupDefinition(zipFile);
            ChartItemGroupValue(zipFile);
            ChartValueLabelsDefinition(zipFile);
            AxisDefinition(zipFile);
            ChartDisplayProperties(zipFile);
            ChartFrame(zipFile);
            LegendDefinition(zipFile);
            FontInfo(zipFile);
            Task(zipFile);
        }

        /// <summary>
        /// The data file is the nine-name header with no line break after it, so the table starts
        /// with no rows. The definition lines are joined by "\r\n" and also end without a trailing
        /// break.
        /// </summary>
        private static void Task(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "Task.csv",
                "SubjectGlobalId,WorkspaceGlobalId"
                + ",UserGlobalId,StatusId,TaskName,Description"
                + ",PriorityId,IsForEntireDay,DueDate");

            // Description's size 2147483647 is int.MaxValue. DueDate is the only datetime column
            // this upgrade adds, with size 8.
            RawUpgradeUtils.AddFile(zipFile, "Task.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nSubjectGlobalId,16,uniqueidentifier"
                + "\r\nWorkspaceGlobalId,16,uniqueidentifier"
                + "\r\nUserGlobalId,16,uniqueidentifier"
                + "\r\nStatusId,4,int"
                + "\r\nTaskName,80,varchar"
                + "\r\nDescription,2147483647,varchar"
                + "\r\nPriorityId,4,int"
                + "\r\nIsForEntireDay,1,tinyint"
                + "\r\nDueDate,8,datetime");
        }

        /// <summary>
        /// Three GlobalId columns come ahead of the style columns, for ten names in both the header
        /// and the definition file.
        /// </summary>
        private static void FontInfo(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "FontInfo.csv",
                "AxisDefinitionGlobalId,ChartDefinitionGlobalId,LegendDefinitionGlobalId"
                + ",Bold,Italic,Underline,BackColorArgb,ForeColorArgb,FontName,Size");

            // Bold, Italic and Underline are one-byte tinyint, while both Argb colours are
            // four-byte int.
            RawUpgradeUtils.AddFile(zipFile, "FontInfo.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nAxisDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nLegendDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nBold,1,tinyint"
                + "\r\nItalic,1,tinyint"
                + "\r\nUnderline,1,tinyint"
                + "\r\nBackColorArgb,4,int"
                + "\r\nForeColorArgb,4,int"
                + "\r\nFontName,80,varchar"
                + "\r\nSize,4,int");
        }

        /// <summary>
        /// One of the four tables here with a GlobalId of its own, followed by
        /// ChartDefinitionGlobalId. LegendTitle is capped at 80 characters.
        /// </summary>
        private static void LegendDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "LegendDefinition.csv",
                "GlobalId,ChartDefinitionGlobalId,BackColorArgb,LegendLocationId"
                + ",LegendTitle,Visible");

            RawUpgradeUtils.AddFile(zipFile, "LegendDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nBackColorArgb,4,int"
                + "\r\nLegendLocationId,4,int"
                + "\r\nLegendTitle,80,varchar"
                + "\r\nVisible,1,tinyint");
        }

        /// <summary>
        /// Has no GlobalId of its own, so its first column is ChartDefinitionGlobalId. Its three
        /// Argb colour columns are each int of size 4.
        /// </summary>
        private static void ChartFrame(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartFrame.csv",
                "ChartDefinitionGlobalId,BackColorArgb,BorderColorArgb,ForeColorArgb"
                + ",HasShadow,ChartFrameTypeId");

            RawUpgradeUtils.AddFile(zipFile, "ChartFrame.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nBackColorArgb,4,int"
                + "\r\nBorderColorArgb,4,int"
                + "\r\nForeColorArgb,4,int"
                + "\r\nHasShadow,1,tinyint"
                + "\r\nChartFrameTypeId,4,int");
        }

        /// <summary>
        /// Height and Width are plain int, and UseLegend is the only tinyint column in this table.
        /// </summary>
        private static void ChartDisplayProperties(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartDisplayProperties.csv",
                "ChartDefinitionGlobalId,BackColorFromArgb,BackColorToArgb,UseLegend"
                + ",Height,Width");

            RawUpgradeUtils.AddFile(zipFile, "ChartDisplayProperties.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nBackColorFromArgb,4,int"
                + "\r\nBackColorToArgb,4,int"
                + "\r\nUseLegend,1,tinyint"
                + "\r\nHeight,4,int"
                + "\r\nWidth,4,int");
        }

        /// <summary>
        /// Five columns, with GlobalId first. LabelRotationAngle is stored as a four-byte int and
        /// AxisTitle as varchar of 80.
        /// </summary>
        private static void AxisDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "AxisDefinition.csv",
                "GlobalId,ChartDefinitionGlobalId,AxisDefinitionTypeId,LabelRotationAngle"
                + ",AxisTitle");

            RawUpgradeUtils.AddFile(zipFile, "AxisDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nAxisDefinitionTypeId,4,int"
                + "\r\nLabelRotationAngle,4,int"
                + "\r\nAxisTitle,80,varchar");
        }

        /// <summary>
        /// Four columns, and ChartDefinitionGlobalId is the only uniqueidentifier among them.
        /// </summary>
        private static void ChartValueLabelsDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartValueLabelsDefinition.csv",
                "ChartDefinitionGlobalId,ColorArgb,Visible,Width");

            RawUpgradeUtils.AddFile(zipFile, "ChartValueLabelsDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nColorArgb,4,int"
                + "\r\nVisible,1,tinyint"
                + "\r\nWidth,4,int");
        }

        /// <summary>
        /// Five uniqueidentifier columns precede Value, a varchar of 256. That is the largest text
        /// size in this upgrade after the two Description columns.
        /// </summary>
        private static void ChartItemGroupValue(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartItemGroupValue.csv",
                "ChartItemGroupDefinitionGlobalId,CurrentVariablePickListElementGlobalId"
                + ",RecodedVariableValueGlobalId,SiteGlobalId,DataSetOutputVariableGlobalId,Value");

            RawUpgradeUtils.AddFile(zipFile, "ChartItemGroupValue.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nChartItemGroupDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nCurrentVariablePickListElementGlobalId,16,uniqueidentifier"
                + "\r\nRecodedVariableValueGlobalId,16,uniqueidentifier"
                + "\r\nSiteGlobalId,16,uniqueidentifier"
                + "\r\nDataSetOutputVariableGlobalId,16,uniqueidentifier"
                + "\r\nValue,256,varchar");
        }

        /// <summary>
        /// DisplayName is the only varchar of size 120 in this upgrade.
        /// </summary>
        private static void ChartItemGroupDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartItemGroupDefinition.csv",
                "GlobalId,ChartDefinitionGlobalId,DataViewItemDefinitionGlobalId"
                + ",ColorArgb,DisplayName");

            RawUpgradeUtils.AddFile(zipFile, "ChartItemGroupDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nDataViewItemDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nColorArgb,4,int"
                + "\r\nDisplayName,120,varchar");
        }

        /// <summary>
        /// Has no GlobalId of its own. ChartPointTypeId and ChartSeriesTypeId are int columns of
        /// size 4.
        /// </summary>
        private static void ChartItemDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartItemDefinition.csv",
                "ChartDefinitionGlobalId,DataViewItemDefinitionGlobalId,ColorArgb"
                + ",ChartPointTypeId,ChartSeriesTypeId");

            RawUpgradeUtils.AddFile(zipFile, "ChartItemDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nChartDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nDataViewItemDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nColorArgb,4,int"
                + "\r\nChartPointTypeId,4,int"
                + "\r\nChartSeriesTypeId,4,int");
        }

        /// <summary>
        /// Seven columns: three uniqueidentifier, then four varchar. Description is sized 500,
        /// while the other three text columns use 80.
        /// </summary>
        private static void ChartDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ChartDefinition.csv",
                "GlobalId,WorkspaceGlobalId,DataViewDefinitionGlobalId,Code"
                + ",ChartDefinitionName,Description,ChartTitle");

            RawUpgradeUtils.AddFile(zipFile, "ChartDefinition.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nGlobalId,16,uniqueidentifier"
                + "\r\nWorkspaceGlobalId,16,uniqueidentifier"
                + "\r\nDataViewDefinitionGlobalId,16,uniqueidentifier"
                + "\r\nCode,80,varchar"
                + "\r\nChartDefinitionName,80,varchar"
                + "\r\nDescription,500,varchar"
                + "\r\nChartTitle,80,varchar");
        }

        /// <summary>
        /// Two uniqueidentifier columns and nothing else, making this the smallest table the
        /// upgrade adds.
        /// </summary>
        private static void OutputIntervalGroupInterval(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "OutputIntervalGroupInterval.csv",
                "OutputIntervalGroupGlobalId,IntervalGlobalId");

            RawUpgradeUtils.AddFile(zipFile, "OutputIntervalGroupInterval.csv.dt",
                "ColumnName,ColumnSize,DataTypeName"
                + "\r\nOutputIntervalGroupGlobalId,16,uniqueidentifier"
                + "\r\nIntervalGlobalId,16,uniqueidentifier");
        }

    }
}
