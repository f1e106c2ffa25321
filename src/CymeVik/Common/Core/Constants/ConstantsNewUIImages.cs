/*
 * Maps each icon role to a relative image path made of a folder, commands or entities, and a file
 * name. Most entity icons come in four sizes, 16, 24, 32 and 48, that share one base name; for
 * example, Project16 through Project48 point at project_16.gif through project_48.gif. The file
 * names describe the picture, not the entity, so finding a constant from an image file means
 * searching the values. Every value is a .gif file, so art in another format also needs its
 * extension changed here.
 */
namespace CymeVik.Common.Core.Constants
{
    public static class ConstantsNewUIImages
    {
        /// <summary>
        /// Access and NoAccess use unrelated pictures, highlights_16 and sphere_16, and each exists
        /// in the 16 size only.
        /// </summary>
        public const string Access = "entities/highlights_16.gif";
        /// <summary>
        /// Add is the only command icon in all four sizes; its disabled form exists only for 24, so
        /// a disabled 16, 32 or 48 Add has no constant.
        /// </summary>
        public const string Add16 = "commands/add_16.gif";
        public const string Add24 = "commands/add_24.gif";
        public const string Add32 = "commands/add_32.gif";
        public const string Add48 = "commands/add_48.gif";
        public const string Add24Disabled = "commands/add_24_disabled.gif";
        /// <summary>
        /// CalculatedVariable points at morphtng images, a file name unrelated to the entity, so
        /// when art is swapped, search the values rather than the names.
        /// </summary>
        public const string CalculatedVariable16 = "entities/morphtng_16.gif";
        public const string CalculatedVariable24 = "entities/morphtng_24.gif";
        public const string CalculatedVariable32 = "entities/morphtng_32.gif";
        public const string CalculatedVariable48 = "entities/morphtng_48.gif";
        public const string Chart16 = "entities/pie_chart_16.gif";
        public const string Chart24 = "entities/pie_chart_24.gif";
        public const string Chart32 = "entities/pie_chart_32.gif";
        public const string Chart48 = "entities/pie_chart_48.gif";
        /// <summary>
        /// Collapse and Expand exist only at size 16 and carry no size suffix in their constant
        /// names, unlike the entity icons.
        /// </summary>
        public const string Collapse = "commands/collapse_16.gif";
        public const string Copy = "commands/copy_16.gif";
        public const string DataSet16 = "entities/database_16.gif";
        public const string DataSet24 = "entities/database_24.gif";
        public const string DataSet32 = "entities/database_32.gif";
        public const string DataSet48 = "entities/database_48.gif";
        /// <summary>
        /// DataSetExport points at entities/export_N.gif, a different file from Export16 and
        /// Export24 under commands, even though the file names are the same.
        /// </summary>
        public const string DataSetExport16 = "entities/export_16.gif";
        public const string DataSetExport24 = "entities/export_24.gif";
        public const string DataSetExport32 = "entities/export_32.gif";
        public const string DataSetExport48 = "entities/export_48.gif";
        public const string DataView16 = "entities/connect_to_db_16.gif";
        public const string DataView24 = "entities/connect_to_db_24.gif";
        public const string DataView32 = "entities/connect_to_db_32.gif";
        public const string DataView48 = "entities/connect_to_db_48.gif";
        public const string DataViewItem16 = "entities/batch_process_16.gif";
        public const string DataViewItem24 = "entities/batch_process_24.gif";
        public const string DataViewItem32 = "entities/batch_process_32.gif";
        public const string DataViewItem48 = "entities/batch_process_48.gif";
        public const string Delete = "commands/delete_16.gif";
        /// <summary>
        /// Disabled variants put _disabled after the size, as in delete_16_disabled here and
        /// add_24_disabled above.
        /// </summary>
        public const string DeleteDisabled = "commands/delete_16_disabled.gif";
        public const string DescriptiveStatistics16 = "entities/comparison_chart_16.gif";
        public const string DescriptiveStatistics24 = "entities/comparison_chart_24.gif";
        public const string DescriptiveStatistics32 = "entities/comparison_chart_32.gif";
        public const string DescriptiveStatistics48 = "entities/comparison_chart_48.gif";
        public const string Expand = "commands/expand_16.gif";
        /// <summary>
        /// Export and Import have 16 and 24 sizes only, so no constant exists for a 32 or 48 export
        /// or import command icon.
        /// </summary>
        public const string Export16 = "commands/export_16.gif";
        public const string Export24 = "commands/export_24.gif";
        public const string File16 = "entities/files_16.gif";
        public const string File24 = "entities/files_24.gif";
        public const string File32 = "entities/files_32.gif";
        public const string File48 = "entities/files_48.gif";
        /// <summary>
        /// FindUsages uses a zoom picture; like Copy, Info, Print and Synchronize, it has a single
        /// 16 size and no size suffix in its name.
        /// </summary>
        public const string FindUsages = "commands/zoom_16.gif";
        public const string GroupBy16 = "entities/group_16.gif";
        public const string GroupBy24 = "entities/group_24.gif";
        public const string GroupBy32 = "entities/group_32.gif";
        public const string GroupBy48 = "entities/group_48.gif";
        public const string Home16 = "entities/home_16.gif";
        public const string Home24 = "entities/home_24.gif";
        public const string Home32 = "entities/home_32.gif";
        public const string Home48 = "entities/home_48.gif";
        public const string Import16 = "commands/import_16.gif";
        public const string Import24 = "commands/import_24.gif";
        
        /// <summary>
        /// IntervalsSpecified uses calendar_month_help_16, a separate file from the Interval set
        /// below, and exists only at size 16.
        /// </summary>
        public const string IntervalsSpecified = "entities/calendar_month_help_16.gif";
        
        public const string Interval16 = "entities/calendar_month_16.gif";
        public const string Interval24 = "entities/calendar_month_24.gif";
        public const string Interval32 = "entities/calendar_month_32.gif";
        public const string Interval48 = "entities/calendar_month_48.gif";
        public const string Info = "commands/info_16.gif";
        public const string NoAccess = "entities/sphere_16.gif";
        /// <summary>
        /// MoveLeft and MoveRight point at back_16 and next_16, so the file names do not say left
        /// or right.
        /// </summary>
        public const string MoveLeft = "commands/back_16.gif";
        public const string MoveRight = "commands/next_16.gif";
        public const string Print = "commands/printer_16.gif";
        public const string Project16 = "entities/project_16.gif";
        public const string Project24 = "entities/project_24.gif";
        public const string Project32 = "entities/project_32.gif";
        public const string Project48 = "entities/project_48.gif";
        public const string ProjectMaintenance16 = "entities/node_16.gif";
        public const string ProjectMaintenance24 = "entities/node_24.gif";
        public const string ProjectMaintenance32 = "entities/node_32.gif";
        public const string ProjectMaintenance48 = "entities/node_48.gif";
        public const string RecodeVariable16 = "entities/phong_shading_16.gif";
        public const string RecodeVariable24 = "entities/phong_shading_24.gif";
        public const string RecodeVariable32 = "entities/phong_shading_32.gif";
        public const string RecodeVariable48 = "entities/phong_shading_48.gif";
        public const string Report16 = "entities/graphic_report_16.gif";
        public const string Report24 = "entities/graphic_report_24.gif";
        public const string Report32 = "entities/graphic_report_32.gif";
        public const string Report48 = "entities/graphic_report_48.gif";
        /// <summary>
        /// RunReport points at the same file as Report16, so replacing that image changes both.
        /// </summary>
        public const string RunReport = "entities/graphic_report_16.gif";
        public const string Site16 = "entities/hospital_16.gif";
        public const string Site24 = "entities/hospital_24.gif";
        public const string Site32 = "entities/hospital_32.gif";
        public const string Site48 = "entities/hospital_48.gif";
        public const string Subject16 = "entities/patient_16.gif";
        public const string Subject24 = "entities/patient_24.gif";
        public const string Subject32 = "entities/patient_32.gif";
        public const string Subject48 = "entities/patient_48.gif";
        public const string Synchronize = "commands/arrow_bi_16.gif";
        /// <summary>
        /// Table uses report_N.gif while Report uses graphic_report_N.gif; keep the two apart when
        /// changing either set.
        /// </summary>
        public const string Table16 = "entities/report_16.gif";
        public const string Table24 = "entities/report_24.gif";
        public const string Table32 = "entities/report_32.gif";
        public const string Table48 = "entities/report_48.gif";
        public const string Task16 = "entities/boolean_field_16.gif";
        public const string Task24 = "entities/boolean_field_24.gif";
        public const string Task32 = "entities/boolean_field_32.gif";
        public const string Task48 = "entities/boolean_field_48.gif";
        public const string User16 = "entities/clients_16.gif";
        public const string User24 = "entities/clients_24.gif";
        public const string User32 = "entities/clients_32.gif";
        public const string User48 = "entities/clients_48.gif";
        public const string Variable16 = "entities/circle_16.gif";
        public const string Variable24 = "entities/circle_24.gif";
        public const string Variable32 = "entities/circle_32.gif";
        public const string Variable48 = "entities/circle_48.gif";
        public const string VariableGroup16 = "entities/replicate_multiple_16.gif";
        public const string VariableGroup24 = "entities/replicate_multiple_24.gif";
        public const string VariableGroup32 = "entities/replicate_multiple_32.gif";
        public const string VariableGroup48 = "entities/replicate_multiple_48.gif";
        public const string Workspace16 = "entities/catalog_16.gif";
        public const string Workspace24 = "entities/catalog_24.gif";
        public const string Workspace32 = "entities/catalog_32.gif";
        public const string Workspace48 = "entities/catalog_48.gif";
    }
}
