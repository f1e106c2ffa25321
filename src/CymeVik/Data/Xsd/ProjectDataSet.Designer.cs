#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class ProjectDataSet : global::System.Data.DataSet {
        
        private ProjectDataTable tableProject;
        
        public ProjectDataSet() {
            this.InitClass();
        }
        
        public ProjectDataTable Project {
            get {
                return this.tableProject;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "ProjectDataSet";
            this.tableProject = new ProjectDataTable();
            base.Tables.Add(this.tableProject);
        }
        
        public partial class ProjectDataTable : global::System.Data.TypedTableBase<ProjectRow> {
            
            private global::System.Data.DataColumn columnAbVersion;
            
            private global::System.Data.DataColumn columnAdeFailMessage;
            
            private global::System.Data.DataColumn columnAdePassMessage;
            
            private global::System.Data.DataColumn columnAllowDoubleDataEntry;
            
            private global::System.Data.DataColumn columnAllowRewardRedemption;
            
            private global::System.Data.DataColumn columnAllVariableGroupsHaveOnePublishedVersion;
            
            private global::System.Data.DataColumn columnAnonymousDataEntry;
            
            private global::System.Data.DataColumn columnAreAnyVariableGroupsSigned;
            
            private global::System.Data.DataColumn columnAreSubjectsScreened;
            
            private global::System.Data.DataColumn columnCode;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnDataEntryCss;
            
            private global::System.Data.DataColumn columnDataEntryScript;
            
            private global::System.Data.DataColumn columnDoubleDataEnterAllSubjects;
            
            private global::System.Data.DataColumn columnEndDate;
            
            private global::System.Data.DataColumn columnHasPortal;
            
            private global::System.Data.DataColumn columnHasStratificationFactors;
            
            private global::System.Data.DataColumn columnIsAdverseEventInfoShown;
            
            private global::System.Data.DataColumn columnIsMedicationInfoShown;
            
            private global::System.Data.DataColumn columnIsProjectSpecificIdEditAllowed;
            
            private global::System.Data.DataColumn columnIsProjectSpecificIdExportAllowed;
            
            private global::System.Data.DataColumn columnIsReferenceIdExportAllowed;
            
            private global::System.Data.DataColumn columnIsSubjectNameExportAllowed;
            
            private global::System.Data.DataColumn columnIsSubjectNameShown;
            
            private global::System.Data.DataColumn columnIsSubjectSequenceBySite;
            
            private global::System.Data.DataColumn columnIsSubjectSequenceZero;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLicenseKey;
            
            private global::System.Data.DataColumn columnMaxEnrollment;
            
            private global::System.Data.DataColumn columnNameForSubjectDataEntry;
            
            private global::System.Data.DataColumn columnNumberOfSubjectsEnrolled;
            
            private global::System.Data.DataColumn columnNumberOfSubjectsInProject;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnProjectName;
            
            private global::System.Data.DataColumn columnProjectSpecificIdTemplate;
            
            private global::System.Data.DataColumn columnProjectVariablesHeadingForSubjects;
            
            private global::System.Data.DataColumn columnRegistration;
            
            private global::System.Data.DataColumn columnRewardPointsPerDollar;
            
            private global::System.Data.DataColumn columnShowScreeningAndEnrollmentDate;
            
            private global::System.Data.DataColumn columnStartDate;
            
            private global::System.Data.DataColumn columnStatusId;
            
            private global::System.Data.DataColumn columnSubjectAccessible;
            
            private global::System.Data.DataColumn columnTangoAccountId;
            
            private global::System.Data.DataColumn columnTangoAlertEmailAddress;
            
            private global::System.Data.DataColumn columnTangoBalanceAlertThreshold;
            
            private global::System.Data.DataColumn columnTangoGroupId;
            
            private global::System.Data.DataColumn columnTangoTestAccountId;
            
            private global::System.Data.DataColumn columnTangoTestGroupId;
            
            private global::System.Data.DataColumn columnTemplatePrefixList;
            
            private global::System.Data.DataColumn columnThemeCss;
            
            private global::System.Data.DataColumn columnUseChangeReason;
            
            private global::System.Data.DataColumn columnUseCustomEntities;
            
            private global::System.Data.DataColumn columnUseElectronicSignatures;
            
            private global::System.Data.DataColumn columnUseProjectSpecificId;
            
            private global::System.Data.DataColumn columnUseRandomization;
            
            private global::System.Data.DataColumn columnUseRewards;
            
            private global::System.Data.DataColumn columnUseVersioning;
            
            private global::System.Data.DataColumn columnMaxSubjectsAllowed;
            
            public ProjectDataTable() {
                this.TableName = "Project";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AbVersionColumn {
                get {
                    return this.columnAbVersion;
                }
            }
            
            public global::System.Data.DataColumn AdeFailMessageColumn {
                get {
                    return this.columnAdeFailMessage;
                }
            }
            
            public global::System.Data.DataColumn AdePassMessageColumn {
                get {
                    return this.columnAdePassMessage;
                }
            }
            
            public global::System.Data.DataColumn AllowDoubleDataEntryColumn {
                get {
                    return this.columnAllowDoubleDataEntry;
                }
            }
            
            public global::System.Data.DataColumn AllowRewardRedemptionColumn {
                get {
                    return this.columnAllowRewardRedemption;
                }
            }
            
            public global::System.Data.DataColumn AllVariableGroupsHaveOnePublishedVersionColumn {
                get {
                    return this.columnAllVariableGroupsHaveOnePublishedVersion;
                }
            }
            
            public global::System.Data.DataColumn AnonymousDataEntryColumn {
                get {
                    return this.columnAnonymousDataEntry;
                }
            }
            
            public global::System.Data.DataColumn AreAnyVariableGroupsSignedColumn {
                get {
                    return this.columnAreAnyVariableGroupsSigned;
                }
            }
            
            public global::System.Data.DataColumn AreSubjectsScreenedColumn {
                get {
                    return this.columnAreSubjectsScreened;
                }
            }
            
            public global::System.Data.DataColumn CodeColumn {
                get {
                    return this.columnCode;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn DataEntryCssColumn {
                get {
                    return this.columnDataEntryCss;
                }
            }
            
            public global::System.Data.DataColumn DataEntryScriptColumn {
                get {
                    return this.columnDataEntryScript;
                }
            }
            
            public global::System.Data.DataColumn DoubleDataEnterAllSubjectsColumn {
                get {
                    return this.columnDoubleDataEnterAllSubjects;
                }
            }
            
            public global::System.Data.DataColumn EndDateColumn {
                get {
                    return this.columnEndDate;
                }
            }
            
            public global::System.Data.DataColumn HasPortalColumn {
                get {
                    return this.columnHasPortal;
                }
            }
            
            public global::System.Data.DataColumn HasStratificationFactorsColumn {
                get {
                    return this.columnHasStratificationFactors;
                }
            }
            
            public global::System.Data.DataColumn IsAdverseEventInfoShownColumn {
                get {
                    return this.columnIsAdverseEventInfoShown;
                }
            }
            
            public global::System.Data.DataColumn IsMedicationInfoShownColumn {
                get {
                    return this.columnIsMedicationInfoShown;
                }
            }
            
            public global::System.Data.DataColumn IsProjectSpecificIdEditAllowedColumn {
                get {
                    return this.columnIsProjectSpecificIdEditAllowed;
                }
            }
            
            public global::System.Data.DataColumn IsProjectSpecificIdExportAllowedColumn {
                get {
                    return this.columnIsProjectSpecificIdExportAllowed;
                }
            }
            
            public global::System.Data.DataColumn IsReferenceIdExportAllowedColumn {
                get {
                    return this.columnIsReferenceIdExportAllowed;
                }
            }
            
            public global::System.Data.DataColumn IsSubjectNameExportAllowedColumn {
                get {
                    return this.columnIsSubjectNameExportAllowed;
                }
            }
            
            public global::System.Data.DataColumn IsSubjectNameShownColumn {
                get {
                    return this.columnIsSubjectNameShown;
                }
            }
            
            public global::System.Data.DataColumn IsSubjectSequenceBySiteColumn {
                get {
                    return this.columnIsSubjectSequenceBySite;
                }
            }
            
            public global::System.Data.DataColumn IsSubjectSequenceZeroColumn {
                get {
                    return this.columnIsSubjectSequenceZero;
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
            
            public global::System.Data.DataColumn LicenseKeyColumn {
                get {
                    return this.columnLicenseKey;
                }
            }
            
            public global::System.Data.DataColumn MaxEnrollmentColumn {
                get {
                    return this.columnMaxEnrollment;
                }
            }
            
            public global::System.Data.DataColumn NameForSubjectDataEntryColumn {
                get {
                    return this.columnNameForSubjectDataEntry;
                }
            }
            
            public global::System.Data.DataColumn NumberOfSubjectsEnrolledColumn {
                get {
                    return this.columnNumberOfSubjectsEnrolled;
                }
            }
            
            public global::System.Data.DataColumn NumberOfSubjectsInProjectColumn {
                get {
                    return this.columnNumberOfSubjectsInProject;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn ProjectNameColumn {
                get {
                    return this.columnProjectName;
                }
            }
            
            public global::System.Data.DataColumn ProjectSpecificIdTemplateColumn {
                get {
                    return this.columnProjectSpecificIdTemplate;
                }
            }
            
            public global::System.Data.DataColumn ProjectVariablesHeadingForSubjectsColumn {
                get {
                    return this.columnProjectVariablesHeadingForSubjects;
                }
            }
            
            public global::System.Data.DataColumn RegistrationColumn {
                get {
                    return this.columnRegistration;
                }
            }
            
            public global::System.Data.DataColumn RewardPointsPerDollarColumn {
                get {
                    return this.columnRewardPointsPerDollar;
                }
            }
            
            public global::System.Data.DataColumn ShowScreeningAndEnrollmentDateColumn {
                get {
                    return this.columnShowScreeningAndEnrollmentDate;
                }
            }
            
            public global::System.Data.DataColumn StartDateColumn {
                get {
                    return this.columnStartDate;
                }
            }
            
            public global::System.Data.DataColumn StatusIdColumn {
                get {
                    return this.columnStatusId;
                }
            }
            
            public global::System.Data.DataColumn SubjectAccessibleColumn {
                get {
                    return this.columnSubjectAccessible;
                }
            }
            
            public global::System.Data.DataColumn TangoAccountIdColumn {
                get {
                    return this.columnTangoAccountId;
                }
            }
            
            public global::System.Data.DataColumn TangoAlertEmailAddressColumn {
                get {
                    return this.columnTangoAlertEmailAddress;
                }
            }
            
            public global::System.Data.DataColumn TangoBalanceAlertThresholdColumn {
                get {
                    return this.columnTangoBalanceAlertThreshold;
                }
            }
            
            public global::System.Data.DataColumn TangoGroupIdColumn {
                get {
                    return this.columnTangoGroupId;
                }
            }
            
            public global::System.Data.DataColumn TangoTestAccountIdColumn {
                get {
                    return this.columnTangoTestAccountId;
                }
            }
            
            public global::System.Data.DataColumn TangoTestGroupIdColumn {
                get {
                    return this.columnTangoTestGroupId;
                }
            }
            
            public global::System.Data.DataColumn TemplatePrefixListColumn {
                get {
                    return this.columnTemplatePrefixList;
                }
            }
            
            public global::System.Data.DataColumn ThemeCssColumn {
                get {
                    return this.columnThemeCss;
                }
            }
            
            public global::System.Data.DataColumn UseChangeReasonColumn {
                get {
                    return this.columnUseChangeReason;
                }
            }
            
            public global::System.Data.DataColumn UseCustomEntitiesColumn {
                get {
                    return this.columnUseCustomEntities;
                }
            }
            
            public global::System.Data.DataColumn UseElectronicSignaturesColumn {
                get {
                    return this.columnUseElectronicSignatures;
                }
            }
            
            public global::System.Data.DataColumn UseProjectSpecificIdColumn {
                get {
                    return this.columnUseProjectSpecificId;
                }
            }
            
            public global::System.Data.DataColumn UseRandomizationColumn {
                get {
                    return this.columnUseRandomization;
                }
            }
            
            public global::System.Data.DataColumn UseRewardsColumn {
                get {
                    return this.columnUseRewards;
                }
            }
            
            public global::System.Data.DataColumn UseVersioningColumn {
                get {
                    return this.columnUseVersioning;
                }
            }
            
            public global::System.Data.DataColumn MaxSubjectsAllowedColumn {
                get {
                    return this.columnMaxSubjectsAllowed;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public ProjectRow this[int index] {
                get {
                    return ((ProjectRow)(this.Rows[index]));
                }
            }
            
            public void AddProjectRow(ProjectRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAbVersion = new global::System.Data.DataColumn("AbVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAbVersion);
                this.columnAdeFailMessage = new global::System.Data.DataColumn("AdeFailMessage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdeFailMessage);
                this.columnAdePassMessage = new global::System.Data.DataColumn("AdePassMessage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdePassMessage);
                this.columnAllowDoubleDataEntry = new global::System.Data.DataColumn("AllowDoubleDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowDoubleDataEntry);
                this.columnAllowRewardRedemption = new global::System.Data.DataColumn("AllowRewardRedemption", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowRewardRedemption);
                this.columnAllVariableGroupsHaveOnePublishedVersion = new global::System.Data.DataColumn("AllVariableGroupsHaveOnePublishedVersion", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllVariableGroupsHaveOnePublishedVersion);
                this.columnAnonymousDataEntry = new global::System.Data.DataColumn("AnonymousDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnonymousDataEntry);
                this.columnAreAnyVariableGroupsSigned = new global::System.Data.DataColumn("AreAnyVariableGroupsSigned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreAnyVariableGroupsSigned);
                this.columnAreSubjectsScreened = new global::System.Data.DataColumn("AreSubjectsScreened", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreSubjectsScreened);
                this.columnCode = new global::System.Data.DataColumn("Code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCode);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnDataEntryCss = new global::System.Data.DataColumn("DataEntryCss", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryCss);
                this.columnDataEntryScript = new global::System.Data.DataColumn("DataEntryScript", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryScript);
                this.columnDoubleDataEnterAllSubjects = new global::System.Data.DataColumn("DoubleDataEnterAllSubjects", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDoubleDataEnterAllSubjects);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnHasPortal = new global::System.Data.DataColumn("HasPortal", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasPortal);
                this.columnHasStratificationFactors = new global::System.Data.DataColumn("HasStratificationFactors", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasStratificationFactors);
                this.columnIsAdverseEventInfoShown = new global::System.Data.DataColumn("IsAdverseEventInfoShown", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAdverseEventInfoShown);
                this.columnIsMedicationInfoShown = new global::System.Data.DataColumn("IsMedicationInfoShown", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMedicationInfoShown);
                this.columnIsProjectSpecificIdEditAllowed = new global::System.Data.DataColumn("IsProjectSpecificIdEditAllowed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsProjectSpecificIdEditAllowed);
                this.columnIsProjectSpecificIdExportAllowed = new global::System.Data.DataColumn("IsProjectSpecificIdExportAllowed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsProjectSpecificIdExportAllowed);
                this.columnIsReferenceIdExportAllowed = new global::System.Data.DataColumn("IsReferenceIdExportAllowed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReferenceIdExportAllowed);
                this.columnIsSubjectNameExportAllowed = new global::System.Data.DataColumn("IsSubjectNameExportAllowed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSubjectNameExportAllowed);
                this.columnIsSubjectNameShown = new global::System.Data.DataColumn("IsSubjectNameShown", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSubjectNameShown);
                this.columnIsSubjectSequenceBySite = new global::System.Data.DataColumn("IsSubjectSequenceBySite", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSubjectSequenceBySite);
                this.columnIsSubjectSequenceZero = new global::System.Data.DataColumn("IsSubjectSequenceZero", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSubjectSequenceZero);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLicenseKey = new global::System.Data.DataColumn("LicenseKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLicenseKey);
                this.columnMaxEnrollment = new global::System.Data.DataColumn("MaxEnrollment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxEnrollment);
                this.columnNameForSubjectDataEntry = new global::System.Data.DataColumn("NameForSubjectDataEntry", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNameForSubjectDataEntry);
                this.columnNumberOfSubjectsEnrolled = new global::System.Data.DataColumn("NumberOfSubjectsEnrolled", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfSubjectsEnrolled);
                this.columnNumberOfSubjectsInProject = new global::System.Data.DataColumn("NumberOfSubjectsInProject", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfSubjectsInProject);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnProjectName = new global::System.Data.DataColumn("ProjectName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectName);
                this.columnProjectSpecificIdTemplate = new global::System.Data.DataColumn("ProjectSpecificIdTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectSpecificIdTemplate);
                this.columnProjectVariablesHeadingForSubjects = new global::System.Data.DataColumn("ProjectVariablesHeadingForSubjects", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectVariablesHeadingForSubjects);
                this.columnRegistration = new global::System.Data.DataColumn("Registration", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRegistration);
                this.columnRewardPointsPerDollar = new global::System.Data.DataColumn("RewardPointsPerDollar", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRewardPointsPerDollar);
                this.columnShowScreeningAndEnrollmentDate = new global::System.Data.DataColumn("ShowScreeningAndEnrollmentDate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowScreeningAndEnrollmentDate);
                this.columnStartDate = new global::System.Data.DataColumn("StartDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartDate);
                this.columnStatusId = new global::System.Data.DataColumn("StatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStatusId);
                this.columnSubjectAccessible = new global::System.Data.DataColumn("SubjectAccessible", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectAccessible);
                this.columnTangoAccountId = new global::System.Data.DataColumn("TangoAccountId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoAccountId);
                this.columnTangoAlertEmailAddress = new global::System.Data.DataColumn("TangoAlertEmailAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoAlertEmailAddress);
                this.columnTangoBalanceAlertThreshold = new global::System.Data.DataColumn("TangoBalanceAlertThreshold", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoBalanceAlertThreshold);
                this.columnTangoGroupId = new global::System.Data.DataColumn("TangoGroupId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoGroupId);
                this.columnTangoTestAccountId = new global::System.Data.DataColumn("TangoTestAccountId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoTestAccountId);
                this.columnTangoTestGroupId = new global::System.Data.DataColumn("TangoTestGroupId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTangoTestGroupId);
                this.columnTemplatePrefixList = new global::System.Data.DataColumn("TemplatePrefixList", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemplatePrefixList);
                this.columnThemeCss = new global::System.Data.DataColumn("ThemeCss", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnThemeCss);
                this.columnUseChangeReason = new global::System.Data.DataColumn("UseChangeReason", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseChangeReason);
                this.columnUseCustomEntities = new global::System.Data.DataColumn("UseCustomEntities", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseCustomEntities);
                this.columnUseElectronicSignatures = new global::System.Data.DataColumn("UseElectronicSignatures", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseElectronicSignatures);
                this.columnUseProjectSpecificId = new global::System.Data.DataColumn("UseProjectSpecificId", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseProjectSpecificId);
                this.columnUseRandomization = new global::System.Data.DataColumn("UseRandomization", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseRandomization);
                this.columnUseRewards = new global::System.Data.DataColumn("UseRewards", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseRewards);
                this.columnUseVersioning = new global::System.Data.DataColumn("UseVersioning", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseVersioning);
                this.columnMaxSubjectsAllowed = new global::System.Data.DataColumn("MaxSubjectsAllowed", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxSubjectsAllowed);
            }
            
            public ProjectRow NewProjectRow() {
                return ((ProjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ProjectRow);
            }
        }
        
        public partial class ProjectRow : global::System.Data.DataRow {
            
            private ProjectDataTable tableProject;
            
            internal ProjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProject = ((ProjectDataTable)(this.Table));
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableProject.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.CustomerIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableProject.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string LicenseKey {
                get {
                    try {
                        return ((string)(this[this.tableProject.LicenseKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LicenseKey\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.LicenseKeyColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableProject.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.ProjectIdColumn] = value;
                }
            }
            
            public string MaxSubjectsAllowed {
                get {
                    try {
                        return ((string)(this[this.tableProject.MaxSubjectsAllowedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxSubjectsAllowed\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.MaxSubjectsAllowedColumn] = value;
                }
            }
            
            public string ProjectName {
                get {
                    try {
                        return ((string)(this[this.tableProject.ProjectNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectName\' in table \'Project\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProject.ProjectNameColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
