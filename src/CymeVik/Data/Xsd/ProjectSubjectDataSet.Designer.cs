#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class ProjectSubjectDataSet : global::System.Data.DataSet {
        
        private ProjectSubjectDataTable tableProjectSubject;
        
        public ProjectSubjectDataSet() {
            this.InitClass();
        }
        
        public ProjectSubjectDataTable ProjectSubject {
            get {
                return this.tableProjectSubject;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "ProjectSubjectDataSet";
            this.tableProjectSubject = new ProjectSubjectDataTable();
            base.Tables.Add(this.tableProjectSubject);
        }
        
        public partial class ProjectSubjectDataTable : global::System.Data.TypedTableBase<ProjectSubjectRow> {
            
            private global::System.Data.DataColumn columnAggregateDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnAllowDoubleDataEntryChangeReason;
            
            private global::System.Data.DataColumn columnAllowDoubleDataEntry;
            
            private global::System.Data.DataColumn columnChangeReason;
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnEnrollmentDateChangeReason;
            
            private global::System.Data.DataColumn columnEnrollmentDate;
            
            private global::System.Data.DataColumn columnEnrollmentStatusId;
            
            private global::System.Data.DataColumn columnHasFollowUpEncounter;
            
            private global::System.Data.DataColumn columnHasNonEncounterData;
            
            private global::System.Data.DataColumn columnHasScreeningEncounter;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnNewSitePickListValue;
            
            private global::System.Data.DataColumn columnOldSitePickListValue;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnProjectSpecificIdChangeReason;
            
            private global::System.Data.DataColumn columnProjectSpecificId;
            
            private global::System.Data.DataColumn columnRandomizationId;
            
            private global::System.Data.DataColumn columnRewardPoints;
            
            private global::System.Data.DataColumn columnScreeningDateChangeReason;
            
            private global::System.Data.DataColumn columnScreeningDate;
            
            private global::System.Data.DataColumn columnSequenceNumber;
            
            private global::System.Data.DataColumn columnSiteIdChangeReason;
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnSiteName;
            
            private global::System.Data.DataColumn columnSubGroupBlockSizeHistoryId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnTreatmentCode;
            
            private global::System.Data.DataColumn columnTreatmentGroupDisplayName;
            
            private global::System.Data.DataColumn columnTreatmentGroupId;
            
            private global::System.Data.DataColumn columnTreatmentName;
            
            private global::System.Data.DataColumn columnCanUpgrade;
            
            public ProjectSubjectDataTable() {
                this.TableName = "ProjectSubject";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AggregateDataCompletionStatusIdColumn {
                get {
                    return this.columnAggregateDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn AllowDoubleDataEntryChangeReasonColumn {
                get {
                    return this.columnAllowDoubleDataEntryChangeReason;
                }
            }
            
            public global::System.Data.DataColumn AllowDoubleDataEntryColumn {
                get {
                    return this.columnAllowDoubleDataEntry;
                }
            }
            
            public global::System.Data.DataColumn ChangeReasonColumn {
                get {
                    return this.columnChangeReason;
                }
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn EnrollmentDateChangeReasonColumn {
                get {
                    return this.columnEnrollmentDateChangeReason;
                }
            }
            
            public global::System.Data.DataColumn EnrollmentDateColumn {
                get {
                    return this.columnEnrollmentDate;
                }
            }
            
            public global::System.Data.DataColumn EnrollmentStatusIdColumn {
                get {
                    return this.columnEnrollmentStatusId;
                }
            }
            
            public global::System.Data.DataColumn HasFollowUpEncounterColumn {
                get {
                    return this.columnHasFollowUpEncounter;
                }
            }
            
            public global::System.Data.DataColumn HasNonEncounterDataColumn {
                get {
                    return this.columnHasNonEncounterData;
                }
            }
            
            public global::System.Data.DataColumn HasScreeningEncounterColumn {
                get {
                    return this.columnHasScreeningEncounter;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn NewSitePickListValueColumn {
                get {
                    return this.columnNewSitePickListValue;
                }
            }
            
            public global::System.Data.DataColumn OldSitePickListValueColumn {
                get {
                    return this.columnOldSitePickListValue;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn ProjectSpecificIdChangeReasonColumn {
                get {
                    return this.columnProjectSpecificIdChangeReason;
                }
            }
            
            public global::System.Data.DataColumn ProjectSpecificIdColumn {
                get {
                    return this.columnProjectSpecificId;
                }
            }
            
            public global::System.Data.DataColumn RandomizationIdColumn {
                get {
                    return this.columnRandomizationId;
                }
            }
            
            public global::System.Data.DataColumn RewardPointsColumn {
                get {
                    return this.columnRewardPoints;
                }
            }
            
            public global::System.Data.DataColumn ScreeningDateChangeReasonColumn {
                get {
                    return this.columnScreeningDateChangeReason;
                }
            }
            
            public global::System.Data.DataColumn ScreeningDateColumn {
                get {
                    return this.columnScreeningDate;
                }
            }
            
            public global::System.Data.DataColumn SequenceNumberColumn {
                get {
                    return this.columnSequenceNumber;
                }
            }
            
            public global::System.Data.DataColumn SiteIdChangeReasonColumn {
                get {
                    return this.columnSiteIdChangeReason;
                }
            }
            
            public global::System.Data.DataColumn SiteIdColumn {
                get {
                    return this.columnSiteId;
                }
            }
            
            public global::System.Data.DataColumn SiteNameColumn {
                get {
                    return this.columnSiteName;
                }
            }
            
            public global::System.Data.DataColumn SubGroupBlockSizeHistoryIdColumn {
                get {
                    return this.columnSubGroupBlockSizeHistoryId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn TreatmentCodeColumn {
                get {
                    return this.columnTreatmentCode;
                }
            }
            
            public global::System.Data.DataColumn TreatmentGroupDisplayNameColumn {
                get {
                    return this.columnTreatmentGroupDisplayName;
                }
            }
            
            public global::System.Data.DataColumn TreatmentGroupIdColumn {
                get {
                    return this.columnTreatmentGroupId;
                }
            }
            
            public global::System.Data.DataColumn TreatmentNameColumn {
                get {
                    return this.columnTreatmentName;
                }
            }
            
            public global::System.Data.DataColumn CanUpgradeColumn {
                get {
                    return this.columnCanUpgrade;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public ProjectSubjectRow this[int index] {
                get {
                    return ((ProjectSubjectRow)(this.Rows[index]));
                }
            }
            
            public void AddProjectSubjectRow(ProjectSubjectRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAggregateDataCompletionStatusId = new global::System.Data.DataColumn("AggregateDataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAggregateDataCompletionStatusId);
                this.columnAllowDoubleDataEntryChangeReason = new global::System.Data.DataColumn("AllowDoubleDataEntryChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowDoubleDataEntryChangeReason);
                this.columnAllowDoubleDataEntry = new global::System.Data.DataColumn("AllowDoubleDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowDoubleDataEntry);
                this.columnChangeReason = new global::System.Data.DataColumn("ChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeReason);
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnEnrollmentDateChangeReason = new global::System.Data.DataColumn("EnrollmentDateChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnrollmentDateChangeReason);
                this.columnEnrollmentDate = new global::System.Data.DataColumn("EnrollmentDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnrollmentDate);
                this.columnEnrollmentStatusId = new global::System.Data.DataColumn("EnrollmentStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnrollmentStatusId);
                this.columnHasFollowUpEncounter = new global::System.Data.DataColumn("HasFollowUpEncounter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasFollowUpEncounter);
                this.columnHasNonEncounterData = new global::System.Data.DataColumn("HasNonEncounterData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasNonEncounterData);
                this.columnHasScreeningEncounter = new global::System.Data.DataColumn("HasScreeningEncounter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasScreeningEncounter);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnNewSitePickListValue = new global::System.Data.DataColumn("NewSitePickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewSitePickListValue);
                this.columnOldSitePickListValue = new global::System.Data.DataColumn("OldSitePickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOldSitePickListValue);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnProjectSpecificIdChangeReason = new global::System.Data.DataColumn("ProjectSpecificIdChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectSpecificIdChangeReason);
                this.columnProjectSpecificId = new global::System.Data.DataColumn("ProjectSpecificId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectSpecificId);
                this.columnRandomizationId = new global::System.Data.DataColumn("RandomizationId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationId);
                this.columnRewardPoints = new global::System.Data.DataColumn("RewardPoints", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRewardPoints);
                this.columnScreeningDateChangeReason = new global::System.Data.DataColumn("ScreeningDateChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningDateChangeReason);
                this.columnScreeningDate = new global::System.Data.DataColumn("ScreeningDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningDate);
                this.columnSequenceNumber = new global::System.Data.DataColumn("SequenceNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequenceNumber);
                this.columnSiteIdChangeReason = new global::System.Data.DataColumn("SiteIdChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteIdChangeReason);
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnSiteName = new global::System.Data.DataColumn("SiteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteName);
                this.columnSubGroupBlockSizeHistoryId = new global::System.Data.DataColumn("SubGroupBlockSizeHistoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubGroupBlockSizeHistoryId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnTreatmentCode = new global::System.Data.DataColumn("TreatmentCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentCode);
                this.columnTreatmentGroupDisplayName = new global::System.Data.DataColumn("TreatmentGroupDisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentGroupDisplayName);
                this.columnTreatmentGroupId = new global::System.Data.DataColumn("TreatmentGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentGroupId);
                this.columnTreatmentName = new global::System.Data.DataColumn("TreatmentName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentName);
                this.columnCanUpgrade = new global::System.Data.DataColumn("CanUpgrade", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanUpgrade);
            }
            
            public ProjectSubjectRow NewProjectSubjectRow() {
                return ((ProjectSubjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProjectSubjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ProjectSubjectRow);
            }
        }
        
        public partial class ProjectSubjectRow : global::System.Data.DataRow {
            
            private ProjectSubjectDataTable tableProjectSubject;
            
            internal ProjectSubjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProjectSubject = ((ProjectSubjectDataTable)(this.Table));
            }
            
            public bool AllowDoubleDataEntry {
                get {
                    try {
                        return ((bool)(this[this.tableProjectSubject.AllowDoubleDataEntryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AllowDoubleDataEntry\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.AllowDoubleDataEntryColumn] = value;
                }
            }
            
            public string ChangeReason {
                get {
                    try {
                        return ((string)(this[this.tableProjectSubject.ChangeReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ChangeReason\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.ChangeReasonColumn] = value;
                }
            }
            
            public int DataCompletionStatusId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.DataCompletionStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataCompletionStatusId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.DataCompletionStatusIdColumn] = value;
                }
            }
            
            public global::System.DateTime EnrollmentDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProjectSubject.EnrollmentDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EnrollmentDate\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.EnrollmentDateColumn] = value;
                }
            }
            
            public int EnrollmentStatusId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.EnrollmentStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EnrollmentStatusId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.EnrollmentStatusIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProjectSubject.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.ProjectIdColumn] = value;
                }
            }
            
            public string ProjectSpecificIdChangeReason {
                get {
                    try {
                        return ((string)(this[this.tableProjectSubject.ProjectSpecificIdChangeReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectSpecificIdChangeReason\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.ProjectSpecificIdChangeReasonColumn] = value;
                }
            }
            
            public string ProjectSpecificId {
                get {
                    try {
                        return ((string)(this[this.tableProjectSubject.ProjectSpecificIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectSpecificId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.ProjectSpecificIdColumn] = value;
                }
            }
            
            public string RandomizationId {
                get {
                    try {
                        return ((string)(this[this.tableProjectSubject.RandomizationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RandomizationId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.RandomizationIdColumn] = value;
                }
            }
            
            public global::System.DateTime ScreeningDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableProjectSubject.ScreeningDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScreeningDate\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.ScreeningDateColumn] = value;
                }
            }
            
            public int SequenceNumber {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.SequenceNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SequenceNumber\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.SequenceNumberColumn] = value;
                }
            }
            
            public int SiteId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.SiteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.SiteIdColumn] = value;
                }
            }
            
            public int SubGroupBlockSizeHistoryId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.SubGroupBlockSizeHistoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubGroupBlockSizeHistoryId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.SubGroupBlockSizeHistoryIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.SubjectIdColumn] = value;
                }
            }
            
            public int TreatmentGroupId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSubject.TreatmentGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TreatmentGroupId\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.TreatmentGroupIdColumn] = value;
                }
            }
            
            public bool CanUpgrade {
                get {
                    try {
                        return ((bool)(this[this.tableProjectSubject.CanUpgradeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CanUpgrade\' in table \'ProjectSubject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSubject.CanUpgradeColumn] = value;
                }
            }
            
            public bool IsAllowDoubleDataEntryNull() {
                return this.IsNull(this.tableProjectSubject.AllowDoubleDataEntryColumn);
            }
            
            public bool IsEnrollmentDateNull() {
                return this.IsNull(this.tableProjectSubject.EnrollmentDateColumn);
            }
            
            public bool IsProjectSpecificIdNull() {
                return this.IsNull(this.tableProjectSubject.ProjectSpecificIdColumn);
            }
            
            public bool IsScreeningDateNull() {
                return this.IsNull(this.tableProjectSubject.ScreeningDateColumn);
            }
            
            public bool IsSiteIdNull() {
                return this.IsNull(this.tableProjectSubject.SiteIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
