#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class IntervalDataSet : global::System.Data.DataSet {
        public partial class IntervalDataTable : global::System.Data.TypedTableBase<IntervalRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ExecutableExpressionColumn {
                get {
                    return this.columnExecutableExpression;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ExecutableUserDefinedFunctionsColumn {
                get {
                    return this.columnExecutableUserDefinedFunctions;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ExpressionHasAssignmentsColumn {
                get {
                    return this.columnExpressionHasAssignments;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningExpressionColumn {
                get {
                    return this.columnScreeningExpression;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningUserDefinedFunctionsColumn {
                get {
                    return this.columnScreeningUserDefinedFunctions;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningExecutableExpressionColumn {
                get {
                    return this.columnScreeningExecutableExpression;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningExecutableUserDefinedFunctionsColumn {
                get {
                    return this.columnScreeningExecutableUserDefinedFunctions;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningExpressionHasAssignmentsColumn {
                get {
                    return this.columnScreeningExpressionHasAssignments;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ApplicationServerDateTimeColumn {
                get {
                    return this.columnApplicationServerDateTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn HasDataColumn {
                get {
                    return this.columnHasData;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn AreAllEncounterReportsTiedToThisIntervalColumn {
                get {
                    return this.columnAreAllEncounterReportsTiedToThisInterval;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn AreAnyEncounterReportsTiedToThisIntervalColumn {
                get {
                    return this.columnAreAnyEncounterReportsTiedToThisInterval;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn AreAllSubjectsAtCurrentVersionColumn {
                get {
                    return this.columnAreAllSubjectsAtCurrentVersion;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ProjectHasEncounterReportsColumn {
                get {
                    return this.columnProjectHasEncounterReports;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn IsIncludedColumn {
                get {
                    return this.columnIsIncluded;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn IntervalExpressionActionColumn {
                get {
                    return this.columnIntervalExpressionAction;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn ScreeningExpressionActionColumn {
                get {
                    return this.columnScreeningExpressionAction;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IntervalRow this[int index] {
                get {
                    return ((IntervalRow)(this.Rows[index]));
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IntervalRowChangeEventHandler IntervalRowChanging;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IntervalRowChangeEventHandler IntervalRowChanged;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IntervalRowChangeEventHandler IntervalRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event IntervalRowChangeEventHandler IntervalRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddIntervalRow(IntervalRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IntervalRow AddIntervalRow(int IntervalId, int ProjectId, string IntervalName, int IntervalTypeId, int HistoryTrackingTypeId, bool IsActive, bool IsBaseline, bool Closable, bool IsFirstScreeningInterval, bool DeterminesScreeningStatus, bool IncludeInFollowupSchedule, bool Lockable, bool ForAnonymousDataEntry, bool SendEncounterDueNotifications, int IntervalUsageTypeId, double DisplayOrder, string FromBaselineTimeUnit, int TimeUnitsFromBaseline, string MaxBeforeAfterTimeUnit, int MaxTimeUnitsBeforeInterval, int MaxTimeUnitsAfterInterval, long SecondsFromBaseline, long MaxSecondsBeforeInterval, long MaxSecondsAfterInterval, int EncounterSubjectCreateDays, int EncounterSubjectCreateRuleId, int EncounterSubjectEditHours, int EncounterSubjectEditRuleId, int EncounterSubjectViewHours, int EncounterSubjectViewRuleId, string SubjectDataEntryInstructionTemplate, string Background, string Foreground, string Expression, string UserDefinedFunctions, string ExecutableExpression, string ExecutableUserDefinedFunctions, bool ExpressionHasAssignments, string ScreeningExpression, string ScreeningUserDefinedFunctions, string ScreeningExecutableExpression, string ScreeningExecutableUserDefinedFunctions, bool ScreeningExpressionHasAssignments, int LastUpdateUserId, System.DateTime LastUpdateDate, System.DateTime ApplicationServerDateTime, bool HasData, bool AreAllEncounterReportsTiedToThisInterval, bool AreAnyEncounterReportsTiedToThisInterval, bool AreAllSubjectsAtCurrentVersion, bool ProjectHasEncounterReports, bool IsIncluded, string IntervalExpressionAction, string ScreeningExpressionAction) {
                IntervalRow rowIntervalRow = ((IntervalRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        IntervalId,
                        ProjectId,
                        IntervalName,
                        IntervalTypeId,
                        HistoryTrackingTypeId,
                        IsActive,
                        IsBaseline,
                        Closable,
                        IsFirstScreeningInterval,
                        DeterminesScreeningStatus,
                        IncludeInFollowupSchedule,
                        Lockable,
                        ForAnonymousDataEntry,
                        SendEncounterDueNotifications,
                        IntervalUsageTypeId,
                        DisplayOrder,
                        FromBaselineTimeUnit,
                        TimeUnitsFromBaseline,
                        MaxBeforeAfterTimeUnit,
                        MaxTimeUnitsBeforeInterval,
                        MaxTimeUnitsAfterInterval,
                        SecondsFromBaseline,
                        MaxSecondsBeforeInterval,
                        MaxSecondsAfterInterval,
                        EncounterSubjectCreateDays,
                        EncounterSubjectCreateRuleId,
                        EncounterSubjectEditHours,
                        EncounterSubjectEditRuleId,
                        EncounterSubjectViewHours,
                        EncounterSubjectViewRuleId,
                        SubjectDataEntryInstructionTemplate,
                        Background,
                        Foreground,
                        Expression,
                        UserDefinedFunctions,
                        ExecutableExpression,
                        ExecutableUserDefinedFunctions,
                        ExpressionHasAssignments,
                        ScreeningExpression,
                        ScreeningUserDefinedFunctions,
                        ScreeningExecutableExpression,
                        ScreeningExecutableUserDefinedFunctions,
                        ScreeningExpressionHasAssignments,
                        LastUpdateUserId,
                        LastUpdateDate,
                        ApplicationServerDateTime,
                        HasData,
                        AreAllEncounterReportsTiedToThisInterval,
                        AreAnyEncounterReportsTiedToThisInterval,
                        AreAllSubjectsAtCurrentVersion,
                        ProjectHasEncounterReports,
                        IsIncluded,
                        IntervalExpressionAction,
                        ScreeningExpressionAction};
                rowIntervalRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowIntervalRow);
                return rowIntervalRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public IntervalRow FindByIntervalId(int IntervalId) {
                return ((IntervalRow)(this.Rows.Find(new object[] {
                            IntervalId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                IntervalDataTable cln = ((IntervalDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new IntervalDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnIntervalId = base.Columns["IntervalId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnIntervalName = base.Columns["IntervalName"];
                this.columnIntervalTypeId = base.Columns["IntervalTypeId"];
                this.columnHistoryTrackingTypeId = base.Columns["HistoryTrackingTypeId"];
                this.columnIsActive = base.Columns["IsActive"];
                this.columnIsBaseline = base.Columns["IsBaseline"];
                this.columnClosable = base.Columns["Closable"];
                this.columnIsFirstScreeningInterval = base.Columns["IsFirstScreeningInterval"];
                this.columnDeterminesScreeningStatus = base.Columns["DeterminesScreeningStatus"];
                this.columnIncludeInFollowupSchedule = base.Columns["IncludeInFollowupSchedule"];
                this.columnLockable = base.Columns["Lockable"];
                this.columnForAnonymousDataEntry = base.Columns["ForAnonymousDataEntry"];
                this.columnSendEncounterDueNotifications = base.Columns["SendEncounterDueNotifications"];
                this.columnIntervalUsageTypeId = base.Columns["IntervalUsageTypeId"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnFromBaselineTimeUnit = base.Columns["FromBaselineTimeUnit"];
                this.columnTimeUnitsFromBaseline = base.Columns["TimeUnitsFromBaseline"];
                this.columnMaxBeforeAfterTimeUnit = base.Columns["MaxBeforeAfterTimeUnit"];
                this.columnMaxTimeUnitsBeforeInterval = base.Columns["MaxTimeUnitsBeforeInterval"];
                this.columnMaxTimeUnitsAfterInterval = base.Columns["MaxTimeUnitsAfterInterval"];
                this.columnSecondsFromBaseline = base.Columns["SecondsFromBaseline"];
                this.columnMaxSecondsBeforeInterval = base.Columns["MaxSecondsBeforeInterval"];
                this.columnMaxSecondsAfterInterval = base.Columns["MaxSecondsAfterInterval"];
                this.columnEncounterSubjectCreateDays = base.Columns["EncounterSubjectCreateDays"];
                this.columnEncounterSubjectCreateRuleId = base.Columns["EncounterSubjectCreateRuleId"];
                this.columnEncounterSubjectEditHours = base.Columns["EncounterSubjectEditHours"];
                this.columnEncounterSubjectEditRuleId = base.Columns["EncounterSubjectEditRuleId"];
                this.columnEncounterSubjectViewHours = base.Columns["EncounterSubjectViewHours"];
                this.columnEncounterSubjectViewRuleId = base.Columns["EncounterSubjectViewRuleId"];
                this.columnSubjectDataEntryInstructionTemplate = base.Columns["SubjectDataEntryInstructionTemplate"];
                this.columnBackground = base.Columns["Background"];
                this.columnForeground = base.Columns["Foreground"];
                this.columnExpression = base.Columns["Expression"];
                this.columnUserDefinedFunctions = base.Columns["UserDefinedFunctions"];
                this.columnExecutableExpression = base.Columns["ExecutableExpression"];
                this.columnExecutableUserDefinedFunctions = base.Columns["ExecutableUserDefinedFunctions"];
                this.columnExpressionHasAssignments = base.Columns["ExpressionHasAssignments"];
                this.columnScreeningExpression = base.Columns["ScreeningExpression"];
                this.columnScreeningUserDefinedFunctions = base.Columns["ScreeningUserDefinedFunctions"];
                this.columnScreeningExecutableExpression = base.Columns["ScreeningExecutableExpression"];
                this.columnScreeningExecutableUserDefinedFunctions = base.Columns["ScreeningExecutableUserDefinedFunctions"];
                this.columnScreeningExpressionHasAssignments = base.Columns["ScreeningExpressionHasAssignments"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
                this.columnApplicationServerDateTime = base.Columns["ApplicationServerDateTime"];
                this.columnHasData = base.Columns["HasData"];
                this.columnAreAllEncounterReportsTiedToThisInterval = base.Columns["AreAllEncounterReportsTiedToThisInterval"];
                this.columnAreAnyEncounterReportsTiedToThisInterval = base.Columns["AreAnyEncounterReportsTiedToThisInterval"];
                this.columnAreAllSubjectsAtCurrentVersion = base.Columns["AreAllSubjectsAtCurrentVersion"];
                this.columnProjectHasEncounterReports = base.Columns["ProjectHasEncounterReports"];
                this.columnIsIncluded = base.Columns["IsIncluded"];
                this.columnIntervalExpressionAction = base.Columns["IntervalExpressionAction"];
                this.columnScreeningExpressionAction = base.Columns["ScreeningExpressionAction"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnIntervalTypeId = new global::System.Data.DataColumn("IntervalTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalTypeId);
                this.columnHistoryTrackingTypeId = new global::System.Data.DataColumn("HistoryTrackingTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHistoryTrackingTypeId);
                this.columnIsActive = new global::System.Data.DataColumn("IsActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActive);
                this.columnIsBaseline = new global::System.Data.DataColumn("IsBaseline", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBaseline);
                this.columnClosable = new global::System.Data.DataColumn("Closable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClosable);
                this.columnIsFirstScreeningInterval = new global::System.Data.DataColumn("IsFirstScreeningInterval", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsFirstScreeningInterval);
                this.columnDeterminesScreeningStatus = new global::System.Data.DataColumn("DeterminesScreeningStatus", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeterminesScreeningStatus);
                this.columnIncludeInFollowupSchedule = new global::System.Data.DataColumn("IncludeInFollowupSchedule", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeInFollowupSchedule);
                this.columnLockable = new global::System.Data.DataColumn("Lockable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLockable);
                this.columnForAnonymousDataEntry = new global::System.Data.DataColumn("ForAnonymousDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnForAnonymousDataEntry);
                this.columnSendEncounterDueNotifications = new global::System.Data.DataColumn("SendEncounterDueNotifications", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSendEncounterDueNotifications);
                this.columnIntervalUsageTypeId = new global::System.Data.DataColumn("IntervalUsageTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalUsageTypeId);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnFromBaselineTimeUnit = new global::System.Data.DataColumn("FromBaselineTimeUnit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFromBaselineTimeUnit);
                this.columnTimeUnitsFromBaseline = new global::System.Data.DataColumn("TimeUnitsFromBaseline", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeUnitsFromBaseline);
                this.columnMaxBeforeAfterTimeUnit = new global::System.Data.DataColumn("MaxBeforeAfterTimeUnit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxBeforeAfterTimeUnit);
                this.columnMaxTimeUnitsBeforeInterval = new global::System.Data.DataColumn("MaxTimeUnitsBeforeInterval", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxTimeUnitsBeforeInterval);
                this.columnMaxTimeUnitsAfterInterval = new global::System.Data.DataColumn("MaxTimeUnitsAfterInterval", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxTimeUnitsAfterInterval);
                this.columnSecondsFromBaseline = new global::System.Data.DataColumn("SecondsFromBaseline", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecondsFromBaseline);
                this.columnMaxSecondsBeforeInterval = new global::System.Data.DataColumn("MaxSecondsBeforeInterval", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxSecondsBeforeInterval);
                this.columnMaxSecondsAfterInterval = new global::System.Data.DataColumn("MaxSecondsAfterInterval", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxSecondsAfterInterval);
                this.columnEncounterSubjectCreateDays = new global::System.Data.DataColumn("EncounterSubjectCreateDays", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectCreateDays);
                this.columnEncounterSubjectCreateRuleId = new global::System.Data.DataColumn("EncounterSubjectCreateRuleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectCreateRuleId);
                this.columnEncounterSubjectEditHours = new global::System.Data.DataColumn("EncounterSubjectEditHours", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectEditHours);
                this.columnEncounterSubjectEditRuleId = new global::System.Data.DataColumn("EncounterSubjectEditRuleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectEditRuleId);
                this.columnEncounterSubjectViewHours = new global::System.Data.DataColumn("EncounterSubjectViewHours", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectViewHours);
                this.columnEncounterSubjectViewRuleId = new global::System.Data.DataColumn("EncounterSubjectViewRuleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterSubjectViewRuleId);
                this.columnSubjectDataEntryInstructionTemplate = new global::System.Data.DataColumn("SubjectDataEntryInstructionTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectDataEntryInstructionTemplate);
                this.columnBackground = new global::System.Data.DataColumn("Background", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBackground);
                this.columnForeground = new global::System.Data.DataColumn("Foreground", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnForeground);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnExpressionHasAssignments = new global::System.Data.DataColumn("ExpressionHasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpressionHasAssignments);
                this.columnScreeningExpression = new global::System.Data.DataColumn("ScreeningExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExpression);
                this.columnScreeningUserDefinedFunctions = new global::System.Data.DataColumn("ScreeningUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningUserDefinedFunctions);
                this.columnScreeningExecutableExpression = new global::System.Data.DataColumn("ScreeningExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExecutableExpression);
                this.columnScreeningExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ScreeningExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExecutableUserDefinedFunctions);
                this.columnScreeningExpressionHasAssignments = new global::System.Data.DataColumn("ScreeningExpressionHasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExpressionHasAssignments);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnApplicationServerDateTime = new global::System.Data.DataColumn("ApplicationServerDateTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplicationServerDateTime);
                this.columnHasData = new global::System.Data.DataColumn("HasData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasData);
                this.columnAreAllEncounterReportsTiedToThisInterval = new global::System.Data.DataColumn("AreAllEncounterReportsTiedToThisInterval", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreAllEncounterReportsTiedToThisInterval);
                this.columnAreAnyEncounterReportsTiedToThisInterval = new global::System.Data.DataColumn("AreAnyEncounterReportsTiedToThisInterval", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreAnyEncounterReportsTiedToThisInterval);
                this.columnAreAllSubjectsAtCurrentVersion = new global::System.Data.DataColumn("AreAllSubjectsAtCurrentVersion", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreAllSubjectsAtCurrentVersion);
                this.columnProjectHasEncounterReports = new global::System.Data.DataColumn("ProjectHasEncounterReports", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectHasEncounterReports);
                this.columnIsIncluded = new global::System.Data.DataColumn("IsIncluded", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIncluded);
                this.columnIntervalExpressionAction = new global::System.Data.DataColumn("IntervalExpressionAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalExpressionAction);
                this.columnScreeningExpressionAction = new global::System.Data.DataColumn("ScreeningExpressionAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExpressionAction);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("IntervalPrimaryKey", new global::System.Data.DataColumn[] {
                                this.columnIntervalId}, true));
                this.columnIntervalId.AllowDBNull = false;
                this.columnIntervalId.Unique = true;
                this.columnIsActive.DefaultValue = ((bool)(System.Convert.ChangeType(true, typeof(bool))));
                this.columnClosable.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnDeterminesScreeningStatus.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnIncludeInFollowupSchedule.DefaultValue = ((bool)(System.Convert.ChangeType(true, typeof(bool))));
                this.columnLockable.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnForAnonymousDataEntry.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnSendEncounterDueNotifications.DefaultValue = ((bool)(System.Convert.ChangeType(true, typeof(bool))));
                this.columnExpressionHasAssignments.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnScreeningExpressionHasAssignments.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnAreAllEncounterReportsTiedToThisInterval.AllowDBNull = false;
                this.columnAreAllEncounterReportsTiedToThisInterval.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnAreAnyEncounterReportsTiedToThisInterval.AllowDBNull = false;
                this.columnAreAnyEncounterReportsTiedToThisInterval.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnAreAllSubjectsAtCurrentVersion.AllowDBNull = false;
                this.columnAreAllSubjectsAtCurrentVersion.DefaultValue = ((bool)(System.Convert.ChangeType(true, typeof(bool))));
                this.columnProjectHasEncounterReports.AllowDBNull = false;
                this.columnProjectHasEncounterReports.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnIsIncluded.DefaultValue = ((bool)(System.Convert.ChangeType(false, typeof(bool))));
                this.columnIntervalExpressionAction.DefaultValue = "None";
                this.columnScreeningExpressionAction.DefaultValue = "None";
            }
        }
    }
}

#pragma warning restore 1591
