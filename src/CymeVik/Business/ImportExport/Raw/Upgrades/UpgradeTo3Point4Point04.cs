/*
 * Adds twelve new tables to an exported archive, each as a pair of entries. One entry is a .csv
 * that holds only the comma-separated header row, so the table starts with no data. The other is a
 * matching .csv.dt whose rows give each column's name, size and SQL type. Upgrade calls one
 * private helper per table. The helpers share nothing but the ZipFile, and every column in a .csv
 * header has exactly one .dt row, in the same order.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
  public static class UpgradeTo3Point4Point04
  {
    /// <summary>
    /// Every helper gets the same open ZipFile and only passes a new entry name and its text to
    /// RawUpgradeUtils.AddFile; none reads an existing entry.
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
    /// Task links a subject, workspace and user by 16-byte uniqueidentifier, keeps IsForEntireDay
    /// as a 1-byte tinyint and DueDate as an 8-byte datetime, the sizes SQL Server uses for those
    /// types; Description is sized 2147483647, the largest Int32 value, not a fixed width like
    /// TaskName's 80.
    /// </summary>
    private static void Task( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "Task.csv", @"SubjectGlobalId,WorkspaceGlobalId,UserGlobalId,StatusId,TaskName,Description,PriorityId,IsForEntireDay,DueDate" );
      RawUpgradeUtils.AddFile( zipFile, "Task.csv.dt", @"ColumnName,ColumnSize,DataTypeName
SubjectGlobalId,16,uniqueidentifier
WorkspaceGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
StatusId,4,int
TaskName,80,varchar
Description,2147483647,varchar
PriorityId,4,int
IsForEntireDay,1,tinyint
DueDate,8,datetime" );
    }

    /// <summary>
    /// A FontInfo row has three GlobalId columns, for an axis, a chart and a legend, stores both
    /// colours as 4-byte ARGB ints and keeps Bold, Italic and Underline as tinyint flags.
    /// </summary>
    private static void FontInfo( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "FontInfo.csv", @"AxisDefinitionGlobalId,ChartDefinitionGlobalId,LegendDefinitionGlobalId,Bold,Italic,Underline,BackColorArgb,ForeColorArgb,FontName,Size" );
      RawUpgradeUtils.AddFile( zipFile, "FontInfo.csv.dt", @"ColumnName,ColumnSize,DataTypeName
AxisDefinitionGlobalId,16,uniqueidentifier
ChartDefinitionGlobalId,16,uniqueidentifier
LegendDefinitionGlobalId,16,uniqueidentifier
Bold,1,tinyint
Italic,1,tinyint
Underline,1,tinyint
BackColorArgb,4,int
ForeColorArgb,4,int
FontName,80,varchar
Size,4,int" );
    }

    /// <summary>
    /// Besides its own GlobalId, LegendDefinition has ChartDefinitionGlobalId, the same column name
    /// used by the chart frame, display, axis, value-label and item tables here.
    /// </summary>
    private static void LegendDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "LegendDefinition.csv", @"GlobalId,ChartDefinitionGlobalId,BackColorArgb,LegendLocationId,LegendTitle,Visible" );
      RawUpgradeUtils.AddFile( zipFile, "LegendDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
ChartDefinitionGlobalId,16,uniqueidentifier
BackColorArgb,4,int
LegendLocationId,4,int
LegendTitle,80,varchar
Visible,1,tinyint" );
    }

    /// <summary>
    /// ChartFrame has no GlobalId of its own; ChartDefinitionGlobalId is its only uniqueidentifier
    /// column.
    /// </summary>
    private static void ChartFrame( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartFrame.csv", @"ChartDefinitionGlobalId,BackColorArgb,BorderColorArgb,ForeColorArgb,HasShadow,ChartFrameTypeId" );
      RawUpgradeUtils.AddFile( zipFile, "ChartFrame.csv.dt", @"ColumnName,ColumnSize,DataTypeName
ChartDefinitionGlobalId,16,uniqueidentifier
BackColorArgb,4,int
BorderColorArgb,4,int
ForeColorArgb,4,int
HasShadow,1,tinyint
ChartFrameTypeId,4,int" );
    }

    /// <summary>
    /// Two ARGB columns, BackColorFromArgb and BackColorToArgb, sit beside the UseLegend tinyint
    /// flag and integer Height and Width.
    /// </summary>
    private static void ChartDisplayProperties( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartDisplayProperties.csv", @"ChartDefinitionGlobalId,BackColorFromArgb,BackColorToArgb,UseLegend,Height,Width" );
      RawUpgradeUtils.AddFile( zipFile, "ChartDisplayProperties.csv.dt", @"ColumnName,ColumnSize,DataTypeName
ChartDefinitionGlobalId,16,uniqueidentifier
BackColorFromArgb,4,int
BackColorToArgb,4,int
UseLegend,1,tinyint
Height,4,int
Width,4,int" );
    }

    private static void AxisDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "AxisDefinition.csv", @"GlobalId,ChartDefinitionGlobalId,AxisDefinitionTypeId,LabelRotationAngle,AxisTitle" );
      RawUpgradeUtils.AddFile( zipFile, "AxisDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
ChartDefinitionGlobalId,16,uniqueidentifier
AxisDefinitionTypeId,4,int
LabelRotationAngle,4,int
AxisTitle,80,varchar" );
    }

    private static void ChartValueLabelsDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartValueLabelsDefinition.csv", @"ChartDefinitionGlobalId,ColorArgb,Visible,Width" );
      RawUpgradeUtils.AddFile( zipFile, "ChartValueLabelsDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
ChartDefinitionGlobalId,16,uniqueidentifier
ColorArgb,4,int
Visible,1,tinyint
Width,4,int" );
    }

    /// <summary>
    /// Each value row names its group definition plus four further uniqueidentifier columns, and
    /// keeps Value as varchar of size 256.
    /// </summary>
    private static void ChartItemGroupValue( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartItemGroupValue.csv", @"ChartItemGroupDefinitionGlobalId,CurrentVariablePickListElementGlobalId,RecodedVariableValueGlobalId,SiteGlobalId,DataSetOutputVariableGlobalId,Value" );
      RawUpgradeUtils.AddFile( zipFile, "ChartItemGroupValue.csv.dt", @"ColumnName,ColumnSize,DataTypeName
ChartItemGroupDefinitionGlobalId,16,uniqueidentifier
CurrentVariablePickListElementGlobalId,16,uniqueidentifier
RecodedVariableValueGlobalId,16,uniqueidentifier
SiteGlobalId,16,uniqueidentifier
DataSetOutputVariableGlobalId,16,uniqueidentifier
Value,256,varchar" );
    }

    /// <summary>
    /// DisplayName is sized 120, wider than the 80 used for every other name or title column in
    /// this upgrade.
    /// </summary>
    private static void ChartItemGroupDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartItemGroupDefinition.csv", @"GlobalId,ChartDefinitionGlobalId,DataViewItemDefinitionGlobalId,ColorArgb,DisplayName" );
      RawUpgradeUtils.AddFile( zipFile, "ChartItemGroupDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
ChartDefinitionGlobalId,16,uniqueidentifier
DataViewItemDefinitionGlobalId,16,uniqueidentifier
ColorArgb,4,int
DisplayName,120,varchar" );
    }

    private static void ChartItemDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartItemDefinition.csv", @"ChartDefinitionGlobalId,DataViewItemDefinitionGlobalId,ColorArgb,ChartPointTypeId,ChartSeriesTypeId" );
      RawUpgradeUtils.AddFile( zipFile, "ChartItemDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
ChartDefinitionGlobalId,16,uniqueidentifier
DataViewItemDefinitionGlobalId,16,uniqueidentifier
ColorArgb,4,int
ChartPointTypeId,4,int
ChartSeriesTypeId,4,int" );
    }

    /// <summary>
    /// Its GlobalId column shares its name with the ChartDefinitionGlobalId columns of the other
    /// chart tables, and it links to a workspace and a data view definition; Description gets 500
    /// characters, the other text columns 80.
    /// </summary>
    private static void ChartDefinition( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "ChartDefinition.csv", @"GlobalId,WorkspaceGlobalId,DataViewDefinitionGlobalId,Code,ChartDefinitionName,Description,ChartTitle" );
      RawUpgradeUtils.AddFile( zipFile, "ChartDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
WorkspaceGlobalId,16,uniqueidentifier
DataViewDefinitionGlobalId,16,uniqueidentifier
Code,80,varchar
ChartDefinitionName,80,varchar
Description,500,varchar
ChartTitle,80,varchar" );
    }

    /// <summary>
    /// Only two uniqueidentifier columns, each 16 bytes, make up this table.
    /// </summary>
    private static void OutputIntervalGroupInterval( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "OutputIntervalGroupInterval.csv", @"OutputIntervalGroupGlobalId,IntervalGlobalId" );
      RawUpgradeUtils.AddFile( zipFile, "OutputIntervalGroupInterval.csv.dt", @"ColumnName,ColumnSize,DataTypeName
OutputIntervalGroupGlobalId,16,uniqueidentifier
IntervalGlobalId,16,uniqueidentifier" );
    }
  }
}
