/*
 * Numbers each kind of stored object the application tracks, from medications and variables
 * through projects, subjects, encounters, reports and workspace items, with UnKnown as zero.
 */
namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// Every member carries an explicit number, so listing order has no effect; the numbers are
    /// unique but leave gaps at 3, 5, 6, 7, 9 and 57, and the highest is 65.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Zero is also what an uninitialized EntityType field holds, so a default value reads as
        /// UnKnown.
        /// </summary>
        UnKnown                                 = 0,
        /// <summary>
        /// Medication (4), MedicationGroup (8), SystemVariable (2) and Variable (1) use the same
        /// numbers as the matching flags in DataSetExportableEntityType, so casting one of these
        /// four between the two enums keeps its meaning.
        /// </summary>
        Medication                              = 4,
        MedicationGroup                         = 8,
        SystemVariable                          = 2,
        Variable                                = 1,
        Chart                                   = 10,
        ChartItem                               = 11,
        Customer                                = 12,
        DataSet                                 = 13,
        DataSetOutputVariable                   = 14,
        DataView                                = 15,
        DataViewItem                            = 16,
        DataViewItemDefinitionFilterOutputVariable=17,
        Email                                   = 18,
        EmailTemplate                           = 19,
        Encounter                               = 20,
        EncounterDeleted                        = 21,
        EncounterVariableAuditLog               = 22,
        EncounterVariableDoubleAuditLog         = 23,
        EncounterVariableValue                  = 24,
        FavoritePage                            = 25,
        File                                    = 26,
        Filter                                  = 27,
        Form                                    = 28,
        GroupByOutputVariable                   = 29,
        Interval                                = 30,
        IntervalExpression                      = 31,
        IntervalVariableGroup                   = 32,
        OutputIntervalGroup                     = 33,
        PageLayout                              = 34,
        Portal                                  = 35,
        PortalPage                              = 36,
        Project                                 = 37,
        ProjectSubject                          = 38,
        ProjectSubjectExpression                = 39,
        ProjectSubjectVariableAuditLog          = 40,
        ProjectSubjectVariableDoubleAuditLog    = 41,
        ProjectSubjectVariableValue             = 42,
        ProjectVariableValue                    = 43,
        /// <summary>
        /// Query and StratificationFactor sit in alphabetical place but hold the two highest
        /// numbers, 65 and 64; a new member needs a number not already used, for example 66, or two
        /// kinds would compare equal.
        /// </summary>
        Query                                   = 65,
        Report                                  = 44,
        ReportTemplate                          = 45,
        ReportTemplateContent                   = 46,
        ScreeningExpression                     = 47,
        Session                                 = 48,
        Site                                    = 49,
        StratificationFactor                    = 64,
        Subject                                 = 50,
        SubjectDeleted                          = 51,
        SubjectReportTemplate                   = 52,
        SubjectVariableInProject                = 53,
        SubjectVariableValue                    = 54,
        SystemConfiguration                     = 55,
        Table                                   = 56,
        User                                    = 58,
        VariableExpression                      = 59,
        VariableGroup                           = 60,
        VariableGroupDependency                 = 61,
        VariableGroupExplicitLayout             = 62,
        Workspace                               = 63
    }
}
