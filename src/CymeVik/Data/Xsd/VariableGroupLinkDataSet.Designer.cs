#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableGroupLinkDataSet : global::System.Data.DataSet {
        
        private VariableGroupDataTable tableVariableGroup;
        
        private VariableGroupExpressionDataTable tableVariableGroupExpression;
        
        private VariableGroupExpressionAliasDataTable tableVariableGroupExpressionAlias;
        
        public VariableGroupLinkDataSet() {
            this.InitClass();
        }
        
        public VariableGroupDataTable VariableGroup {
            get {
                return this.tableVariableGroup;
            }
        }
        
        public VariableGroupExpressionDataTable VariableGroupExpression {
            get {
                return this.tableVariableGroupExpression;
            }
        }
        
        public VariableGroupExpressionAliasDataTable VariableGroupExpressionAlias {
            get {
                return this.tableVariableGroupExpressionAlias;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            VariableGroupLinkDataSet cln = ((VariableGroupLinkDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableVariableGroup = ((VariableGroupDataTable)(base.Tables["VariableGroup"]));
            if ((this.tableVariableGroup != null)) {
                this.tableVariableGroup.InitVars();
            }
            this.tableVariableGroupExpression = ((VariableGroupExpressionDataTable)(base.Tables["VariableGroupExpression"]));
            if ((this.tableVariableGroupExpression != null)) {
                this.tableVariableGroupExpression.InitVars();
            }
            this.tableVariableGroupExpressionAlias = ((VariableGroupExpressionAliasDataTable)(base.Tables["VariableGroupExpressionAlias"]));
            if ((this.tableVariableGroupExpressionAlias != null)) {
                this.tableVariableGroupExpressionAlias.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariableGroupLinkDataSet";
            this.tableVariableGroup = new VariableGroupDataTable();
            base.Tables.Add(this.tableVariableGroup);
            this.tableVariableGroupExpression = new VariableGroupExpressionDataTable();
            base.Tables.Add(this.tableVariableGroupExpression);
            this.tableVariableGroupExpressionAlias = new VariableGroupExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableGroupExpressionAlias);
        }
        
        public partial class VariableGroupDataTable : global::System.Data.TypedTableBase<VariableGroupRow> {
            
            private global::System.Data.DataColumn columnAllowDoubleDataEntry;
            
            private global::System.Data.DataColumn columnAllowOtherProjectsToCopy;
            
            private global::System.Data.DataColumn columnAllowSubjectsToEnterData;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnCssClass;
            
            private global::System.Data.DataColumn columnCurrentVariableGroupGlobalId;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnDefaultAnswerWidth;
            
            private global::System.Data.DataColumn columnDefaultLeftColumnWidth;
            
            private global::System.Data.DataColumn columnDefaultPromptWidth;
            
            private global::System.Data.DataColumn columnDefaultRightColumnWidth;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnDisplayOrderNew;
            
            private global::System.Data.DataColumn columnDisplayRequiredFieldIndicators;
            
            private global::System.Data.DataColumn columnDisplayVariableNumbers;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnHasData;
            
            private global::System.Data.DataColumn columnHasPageBreakBefore;
            
            private global::System.Data.DataColumn columnIntervalDisplayOrder;
            
            private global::System.Data.DataColumn columnIsActive;
            
            private global::System.Data.DataColumn columnIsElectronicSignatureRequired;
            
            private global::System.Data.DataColumn columnIsLatestRevision;
            
            private global::System.Data.DataColumn columnIsNameDisplayed;
            
            private global::System.Data.DataColumn columnIsPublished;
            
            private global::System.Data.DataColumn columnIsVersioned;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLayout;
            
            private global::System.Data.DataColumn columnLayoutTemplate;
            
            private global::System.Data.DataColumn columnLayoutTemplateFooter;
            
            private global::System.Data.DataColumn columnLayoutTemplateHeader;
            
            private global::System.Data.DataColumn columnLayoutTemplateOverrideFooter;
            
            private global::System.Data.DataColumn columnLayoutTemplateOverrideHeader;
            
            private global::System.Data.DataColumn columnLayoutTemplateTypeId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnRevision;
            
            private global::System.Data.DataColumn columnRevisionIsUsed;
            
            private global::System.Data.DataColumn columnRewardPoints;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnVariableGroupName;
            
            private global::System.Data.DataColumn columnIgnoreAffectOnDataCompletionStatus;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnProjectDisplayOrder;
            
            private global::System.Data.DataColumn columnIsUsed;
            
            private global::System.Data.DataColumn columnLayoutTemplateAction;
            
            private global::System.Data.DataColumn columnOriginalVariableGroupIdentity;
            
            public VariableGroupDataTable() {
                this.TableName = "VariableGroup";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AllowDoubleDataEntryColumn {
                get {
                    return this.columnAllowDoubleDataEntry;
                }
            }
            
            public global::System.Data.DataColumn AllowOtherProjectsToCopyColumn {
                get {
                    return this.columnAllowOtherProjectsToCopy;
                }
            }
            
            public global::System.Data.DataColumn AllowSubjectsToEnterDataColumn {
                get {
                    return this.columnAllowSubjectsToEnterData;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn CssClassColumn {
                get {
                    return this.columnCssClass;
                }
            }
            
            public global::System.Data.DataColumn CurrentVariableGroupGlobalIdColumn {
                get {
                    return this.columnCurrentVariableGroupGlobalId;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn DefaultAnswerWidthColumn {
                get {
                    return this.columnDefaultAnswerWidth;
                }
            }
            
            public global::System.Data.DataColumn DefaultLeftColumnWidthColumn {
                get {
                    return this.columnDefaultLeftColumnWidth;
                }
            }
            
            public global::System.Data.DataColumn DefaultPromptWidthColumn {
                get {
                    return this.columnDefaultPromptWidth;
                }
            }
            
            public global::System.Data.DataColumn DefaultRightColumnWidthColumn {
                get {
                    return this.columnDefaultRightColumnWidth;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderNewColumn {
                get {
                    return this.columnDisplayOrderNew;
                }
            }
            
            public global::System.Data.DataColumn DisplayRequiredFieldIndicatorsColumn {
                get {
                    return this.columnDisplayRequiredFieldIndicators;
                }
            }
            
            public global::System.Data.DataColumn DisplayVariableNumbersColumn {
                get {
                    return this.columnDisplayVariableNumbers;
                }
            }
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn HasDataColumn {
                get {
                    return this.columnHasData;
                }
            }
            
            public global::System.Data.DataColumn HasPageBreakBeforeColumn {
                get {
                    return this.columnHasPageBreakBefore;
                }
            }
            
            public global::System.Data.DataColumn IntervalDisplayOrderColumn {
                get {
                    return this.columnIntervalDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn IsActiveColumn {
                get {
                    return this.columnIsActive;
                }
            }
            
            public global::System.Data.DataColumn IsElectronicSignatureRequiredColumn {
                get {
                    return this.columnIsElectronicSignatureRequired;
                }
            }
            
            public global::System.Data.DataColumn IsLatestRevisionColumn {
                get {
                    return this.columnIsLatestRevision;
                }
            }
            
            public global::System.Data.DataColumn IsNameDisplayedColumn {
                get {
                    return this.columnIsNameDisplayed;
                }
            }
            
            public global::System.Data.DataColumn IsPublishedColumn {
                get {
                    return this.columnIsPublished;
                }
            }
            
            public global::System.Data.DataColumn IsVersionedColumn {
                get {
                    return this.columnIsVersioned;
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
            
            public global::System.Data.DataColumn LayoutColumn {
                get {
                    return this.columnLayout;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateColumn {
                get {
                    return this.columnLayoutTemplate;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateFooterColumn {
                get {
                    return this.columnLayoutTemplateFooter;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateHeaderColumn {
                get {
                    return this.columnLayoutTemplateHeader;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateOverrideFooterColumn {
                get {
                    return this.columnLayoutTemplateOverrideFooter;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateOverrideHeaderColumn {
                get {
                    return this.columnLayoutTemplateOverrideHeader;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateTypeIdColumn {
                get {
                    return this.columnLayoutTemplateTypeId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn RevisionColumn {
                get {
                    return this.columnRevision;
                }
            }
            
            public global::System.Data.DataColumn RevisionIsUsedColumn {
                get {
                    return this.columnRevisionIsUsed;
                }
            }
            
            public global::System.Data.DataColumn RewardPointsColumn {
                get {
                    return this.columnRewardPoints;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdentityColumn {
                get {
                    return this.columnVariableGroupIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupNameColumn {
                get {
                    return this.columnVariableGroupName;
                }
            }
            
            public global::System.Data.DataColumn IgnoreAffectOnDataCompletionStatusColumn {
                get {
                    return this.columnIgnoreAffectOnDataCompletionStatus;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn ProjectDisplayOrderColumn {
                get {
                    return this.columnProjectDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn IsUsedColumn {
                get {
                    return this.columnIsUsed;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateActionColumn {
                get {
                    return this.columnLayoutTemplateAction;
                }
            }
            
            public global::System.Data.DataColumn OriginalVariableGroupIdentityColumn {
                get {
                    return this.columnOriginalVariableGroupIdentity;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public VariableGroupRow this[int index] {
                get {
                    return ((VariableGroupRow)(this.Rows[index]));
                }
            }
            
            public void AddVariableGroupRow(VariableGroupRow row) {
                this.Rows.Add(row);
            }
            
            public VariableGroupRow FindByVariableGroupIdentity(int VariableGroupIdentity) {
                return ((VariableGroupRow)(this.Rows.Find(new object[] {
                            VariableGroupIdentity})));
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableGroupDataTable cln = ((VariableGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnAllowDoubleDataEntry = base.Columns["AllowDoubleDataEntry"];
                this.columnAllowOtherProjectsToCopy = base.Columns["AllowOtherProjectsToCopy"];
                this.columnAllowSubjectsToEnterData = base.Columns["AllowSubjectsToEnterData"];
                this.columnCategoryId = base.Columns["CategoryId"];
                this.columnCssClass = base.Columns["CssClass"];
                this.columnCurrentVariableGroupGlobalId = base.Columns["CurrentVariableGroupGlobalId"];
                this.columnCustomerId = base.Columns["CustomerId"];
                this.columnDefaultAnswerWidth = base.Columns["DefaultAnswerWidth"];
                this.columnDefaultLeftColumnWidth = base.Columns["DefaultLeftColumnWidth"];
                this.columnDefaultPromptWidth = base.Columns["DefaultPromptWidth"];
                this.columnDefaultRightColumnWidth = base.Columns["DefaultRightColumnWidth"];
                this.columnDescription = base.Columns["Description"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnDisplayOrderNew = base.Columns["DisplayOrderNew"];
                this.columnDisplayRequiredFieldIndicators = base.Columns["DisplayRequiredFieldIndicators"];
                this.columnDisplayVariableNumbers = base.Columns["DisplayVariableNumbers"];
                this.columnGlobalId = base.Columns["GlobalId"];
                this.columnHasData = base.Columns["HasData"];
                this.columnHasPageBreakBefore = base.Columns["HasPageBreakBefore"];
                this.columnIntervalDisplayOrder = base.Columns["IntervalDisplayOrder"];
                this.columnIsActive = base.Columns["IsActive"];
                this.columnIsElectronicSignatureRequired = base.Columns["IsElectronicSignatureRequired"];
                this.columnIsLatestRevision = base.Columns["IsLatestRevision"];
                this.columnIsNameDisplayed = base.Columns["IsNameDisplayed"];
                this.columnIsPublished = base.Columns["IsPublished"];
                this.columnIsVersioned = base.Columns["IsVersioned"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLayout = base.Columns["Layout"];
                this.columnLayoutTemplate = base.Columns["LayoutTemplate"];
                this.columnLayoutTemplateFooter = base.Columns["LayoutTemplateFooter"];
                this.columnLayoutTemplateHeader = base.Columns["LayoutTemplateHeader"];
                this.columnLayoutTemplateOverrideFooter = base.Columns["LayoutTemplateOverrideFooter"];
                this.columnLayoutTemplateOverrideHeader = base.Columns["LayoutTemplateOverrideHeader"];
                this.columnLayoutTemplateTypeId = base.Columns["LayoutTemplateTypeId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnRevision = base.Columns["Revision"];
                this.columnRevisionIsUsed = base.Columns["RevisionIsUsed"];
                this.columnRewardPoints = base.Columns["RewardPoints"];
                this.columnVariableGroupId = base.Columns["VariableGroupId"];
                this.columnVariableGroupIdentity = base.Columns["VariableGroupIdentity"];
                this.columnVariableGroupName = base.Columns["VariableGroupName"];
                this.columnIgnoreAffectOnDataCompletionStatus = base.Columns["IgnoreAffectOnDataCompletionStatus"];
                this.columnIntervalId = base.Columns["IntervalId"];
                this.columnProjectDisplayOrder = base.Columns["ProjectDisplayOrder"];
                this.columnIsUsed = base.Columns["IsUsed"];
                this.columnLayoutTemplateAction = base.Columns["LayoutTemplateAction"];
                this.columnOriginalVariableGroupIdentity = base.Columns["OriginalVariableGroupIdentity"];
            }
            
            private void InitClass() {
                this.columnAllowDoubleDataEntry = new global::System.Data.DataColumn("AllowDoubleDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowDoubleDataEntry);
                this.columnAllowOtherProjectsToCopy = new global::System.Data.DataColumn("AllowOtherProjectsToCopy", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowOtherProjectsToCopy);
                this.columnAllowSubjectsToEnterData = new global::System.Data.DataColumn("AllowSubjectsToEnterData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowSubjectsToEnterData);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnCssClass = new global::System.Data.DataColumn("CssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCssClass);
                this.columnCurrentVariableGroupGlobalId = new global::System.Data.DataColumn("CurrentVariableGroupGlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableGroupGlobalId);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnDefaultAnswerWidth = new global::System.Data.DataColumn("DefaultAnswerWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultAnswerWidth);
                this.columnDefaultLeftColumnWidth = new global::System.Data.DataColumn("DefaultLeftColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultLeftColumnWidth);
                this.columnDefaultPromptWidth = new global::System.Data.DataColumn("DefaultPromptWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultPromptWidth);
                this.columnDefaultRightColumnWidth = new global::System.Data.DataColumn("DefaultRightColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultRightColumnWidth);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnDisplayOrderNew = new global::System.Data.DataColumn("DisplayOrderNew", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrderNew);
                this.columnDisplayRequiredFieldIndicators = new global::System.Data.DataColumn("DisplayRequiredFieldIndicators", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayRequiredFieldIndicators);
                this.columnDisplayVariableNumbers = new global::System.Data.DataColumn("DisplayVariableNumbers", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayVariableNumbers);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnHasData = new global::System.Data.DataColumn("HasData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasData);
                this.columnHasPageBreakBefore = new global::System.Data.DataColumn("HasPageBreakBefore", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasPageBreakBefore);
                this.columnIntervalDisplayOrder = new global::System.Data.DataColumn("IntervalDisplayOrder", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalDisplayOrder);
                this.columnIsActive = new global::System.Data.DataColumn("IsActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActive);
                this.columnIsElectronicSignatureRequired = new global::System.Data.DataColumn("IsElectronicSignatureRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsElectronicSignatureRequired);
                this.columnIsLatestRevision = new global::System.Data.DataColumn("IsLatestRevision", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsLatestRevision);
                this.columnIsNameDisplayed = new global::System.Data.DataColumn("IsNameDisplayed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsNameDisplayed);
                this.columnIsPublished = new global::System.Data.DataColumn("IsPublished", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPublished);
                this.columnIsVersioned = new global::System.Data.DataColumn("IsVersioned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsVersioned);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLayout = new global::System.Data.DataColumn("Layout", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayout);
                this.columnLayoutTemplate = new global::System.Data.DataColumn("LayoutTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplate);
                this.columnLayoutTemplateFooter = new global::System.Data.DataColumn("LayoutTemplateFooter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateFooter);
                this.columnLayoutTemplateHeader = new global::System.Data.DataColumn("LayoutTemplateHeader", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateHeader);
                this.columnLayoutTemplateOverrideFooter = new global::System.Data.DataColumn("LayoutTemplateOverrideFooter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateOverrideFooter);
                this.columnLayoutTemplateOverrideHeader = new global::System.Data.DataColumn("LayoutTemplateOverrideHeader", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateOverrideHeader);
                this.columnLayoutTemplateTypeId = new global::System.Data.DataColumn("LayoutTemplateTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateTypeId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnRevision = new global::System.Data.DataColumn("Revision", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevision);
                this.columnRevisionIsUsed = new global::System.Data.DataColumn("RevisionIsUsed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevisionIsUsed);
                this.columnRewardPoints = new global::System.Data.DataColumn("RewardPoints", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRewardPoints);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnVariableGroupName = new global::System.Data.DataColumn("VariableGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupName);
                this.columnIgnoreAffectOnDataCompletionStatus = new global::System.Data.DataColumn("IgnoreAffectOnDataCompletionStatus", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIgnoreAffectOnDataCompletionStatus);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnProjectDisplayOrder = new global::System.Data.DataColumn("ProjectDisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectDisplayOrder);
                this.columnIsUsed = new global::System.Data.DataColumn("IsUsed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUsed);
                this.columnLayoutTemplateAction = new global::System.Data.DataColumn("LayoutTemplateAction", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateAction);
                this.columnOriginalVariableGroupIdentity = new global::System.Data.DataColumn("OriginalVariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOriginalVariableGroupIdentity);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableGroupKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableGroupIdentity}, true));
                this.columnVariableGroupIdentity.AutoIncrement = true;
                this.columnVariableGroupIdentity.AutoIncrementSeed = -1;
                this.columnVariableGroupIdentity.AutoIncrementStep = -1;
                this.columnVariableGroupIdentity.AllowDBNull = false;
                this.columnVariableGroupIdentity.Unique = true;
            }
            
            public VariableGroupRow NewVariableGroupRow() {
                return ((VariableGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupRow);
            }
        }
        
        public partial class VariableGroupRow : global::System.Data.DataRow {
            
            private VariableGroupDataTable tableVariableGroup;
            
            internal VariableGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroup = ((VariableGroupDataTable)(this.Table));
            }
            
            public bool AllowDoubleDataEntry {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.AllowDoubleDataEntryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AllowDoubleDataEntry\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.AllowDoubleDataEntryColumn] = value;
                }
            }
            
            public bool AllowOtherProjectsToCopy {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.AllowOtherProjectsToCopyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AllowOtherProjectsToCopy\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.AllowOtherProjectsToCopyColumn] = value;
                }
            }
            
            public bool AllowSubjectsToEnterData {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.AllowSubjectsToEnterDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AllowSubjectsToEnterData\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.AllowSubjectsToEnterDataColumn] = value;
                }
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.CategoryIdColumn] = value;
                }
            }
            
            public string CssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.CssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CssClass\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.CssClassColumn] = value;
                }
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.CustomerIdColumn] = value;
                }
            }
            
            public int DefaultAnswerWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.DefaultAnswerWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultAnswerWidth\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DefaultAnswerWidthColumn] = value;
                }
            }
            
            public int DefaultPromptWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.DefaultPromptWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultPromptWidth\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DefaultPromptWidthColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DescriptionColumn] = value;
                }
            }
            
            public int DisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DisplayOrderColumn] = value;
                }
            }
            
            public double DisplayOrderNew {
                get {
                    try {
                        return ((double)(this[this.tableVariableGroup.DisplayOrderNewColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrderNew\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DisplayOrderNewColumn] = value;
                }
            }
            
            public bool DisplayRequiredFieldIndicators {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.DisplayRequiredFieldIndicatorsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayRequiredFieldIndicators\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DisplayRequiredFieldIndicatorsColumn] = value;
                }
            }
            
            public bool DisplayVariableNumbers {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.DisplayVariableNumbersColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayVariableNumbers\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DisplayVariableNumbersColumn] = value;
                }
            }
            
            public bool HasData {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.HasDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasData\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.HasDataColumn] = value;
                }
            }
            
            public bool HasPageBreakBefore {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.HasPageBreakBeforeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasPageBreakBefore\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.HasPageBreakBeforeColumn] = value;
                }
            }
            
            public double IntervalDisplayOrder {
                get {
                    try {
                        return ((double)(this[this.tableVariableGroup.IntervalDisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalDisplayOrder\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IntervalDisplayOrderColumn] = value;
                }
            }
            
            public bool IsActive {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsActiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsActive\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsActiveColumn] = value;
                }
            }
            
            public bool IsElectronicSignatureRequired {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsElectronicSignatureRequiredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsElectronicSignatureRequired\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsElectronicSignatureRequiredColumn] = value;
                }
            }
            
            public bool IsNameDisplayed {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsNameDisplayedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsNameDisplayed\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsNameDisplayedColumn] = value;
                }
            }
            
            public bool IsPublished {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsPublishedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsPublished\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsPublishedColumn] = value;
                }
            }
            
            public bool IsVersioned {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsVersionedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsVersioned\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsVersionedColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableVariableGroup.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int LayoutTemplateTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.LayoutTemplateTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateTypeId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateTypeIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.ProjectIdColumn] = value;
                }
            }
            
            public int Revision {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.RevisionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Revision\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.RevisionColumn] = value;
                }
            }
            
            public int RewardPoints {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.RewardPointsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RewardPoints\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.RewardPointsColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.VariableGroupIdColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    return ((int)(this[this.tableVariableGroup.VariableGroupIdentityColumn]));
                }
                set {
                    this[this.tableVariableGroup.VariableGroupIdentityColumn] = value;
                }
            }
            
            public string VariableGroupName {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.VariableGroupNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupName\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.VariableGroupNameColumn] = value;
                }
            }
            
            public bool IgnoreAffectOnDataCompletionStatus {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IgnoreAffectOnDataCompletionStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IgnoreAffectOnDataCompletionStatus\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IgnoreAffectOnDataCompletionStatusColumn] = value;
                }
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IntervalIdColumn] = value;
                }
            }
            
            public int ProjectDisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.ProjectDisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectDisplayOrder\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.ProjectDisplayOrderColumn] = value;
                }
            }
            
            public bool IsUsed {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.IsUsedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsUsed\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.IsUsedColumn] = value;
                }
            }
            
            public string LayoutTemplateAction {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateActionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateAction\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateActionColumn] = value;
                }
            }
            
            public int OriginalVariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.OriginalVariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OriginalVariableGroupIdentity\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.OriginalVariableGroupIdentityColumn] = value;
                }
            }
            
            public bool IsCategoryIdNull() {
                return this.IsNull(this.tableVariableGroup.CategoryIdColumn);
            }
            
            public bool IsCssClassNull() {
                return this.IsNull(this.tableVariableGroup.CssClassColumn);
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableVariableGroup.DescriptionColumn);
            }
            
            public bool IsDisplayOrderNewNull() {
                return this.IsNull(this.tableVariableGroup.DisplayOrderNewColumn);
            }
            
            public bool IsIntervalDisplayOrderNull() {
                return this.IsNull(this.tableVariableGroup.IntervalDisplayOrderColumn);
            }
            
            public bool IsLayoutTemplateNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateColumn);
            }
            
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableVariableGroup.ProjectIdColumn);
            }
            
            public bool IsRewardPointsNull() {
                return this.IsNull(this.tableVariableGroup.RewardPointsColumn);
            }
            
            public bool IsProjectDisplayOrderNull() {
                return this.IsNull(this.tableVariableGroup.ProjectDisplayOrderColumn);
            }
        }
        
        public partial class VariableGroupExpressionDataTable : global::System.Data.TypedTableBase<VariableGroupExpressionRow> {
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnHasAssignments;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableGroupExpressionDataTable() {
                this.TableName = "VariableGroupExpression";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn ExecutableExpressionColumn {
                get {
                    return this.columnExecutableExpression;
                }
            }
            
            public global::System.Data.DataColumn ExecutableUserDefinedFunctionsColumn {
                get {
                    return this.columnExecutableUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
                }
            }
            
            public global::System.Data.DataColumn HasAssignmentsColumn {
                get {
                    return this.columnHasAssignments;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdentityColumn {
                get {
                    return this.columnVariableGroupIdentity;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public VariableGroupExpressionRow this[int index] {
                get {
                    return ((VariableGroupExpressionRow)(this.Rows[index]));
                }
            }
            
            public void AddVariableGroupExpressionRow(VariableGroupExpressionRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableGroupExpressionDataTable cln = ((VariableGroupExpressionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnExecutableExpression = base.Columns["ExecutableExpression"];
                this.columnExecutableUserDefinedFunctions = base.Columns["ExecutableUserDefinedFunctions"];
                this.columnExpression = base.Columns["Expression"];
                this.columnHasAssignments = base.Columns["HasAssignments"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnUserDefinedFunctions = base.Columns["UserDefinedFunctions"];
                this.columnVariableGroupIdentity = base.Columns["VariableGroupIdentity"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnHasAssignments = new global::System.Data.DataColumn("HasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasAssignments);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            public VariableGroupExpressionRow NewVariableGroupExpressionRow() {
                return ((VariableGroupExpressionRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupExpressionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupExpressionRow);
            }
        }
        
        public partial class VariableGroupExpressionRow : global::System.Data.DataRow {
            
            private VariableGroupExpressionDataTable tableVariableGroupExpression;
            
            internal VariableGroupExpressionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupExpression = ((VariableGroupExpressionDataTable)(this.Table));
            }
            
            public string ExecutableExpression {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpression.ExecutableExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableExpression\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.ExecutableExpressionColumn] = value;
                }
            }
            
            public string ExecutableUserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpression.ExecutableUserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableUserDefinedFunctions\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.ExecutableUserDefinedFunctionsColumn] = value;
                }
            }
            
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpression.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.ExpressionColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpression.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpression.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.UserDefinedFunctionsColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpression.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'VariableGroupExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpression.VariableGroupIdentityColumn] = value;
                }
            }
        }
        
        public partial class VariableGroupExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableGroupExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnIsExternalToVariableGroup;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnVariableGroupExpressionAliasId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            public VariableGroupExpressionAliasDataTable() {
                this.TableName = "VariableGroupExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IsExternalToVariableGroupColumn {
                get {
                    return this.columnIsExternalToVariableGroup;
                }
            }
            
            public global::System.Data.DataColumn IsIntermediateVariableColumn {
                get {
                    return this.columnIsIntermediateVariable;
                }
            }
            
            public global::System.Data.DataColumn VariableAliasColumn {
                get {
                    return this.columnVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn CurrentVariableAliasColumn {
                get {
                    return this.columnCurrentVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupExpressionAliasIdColumn {
                get {
                    return this.columnVariableGroupExpressionAliasId;
                }
            }
            
            public global::System.Data.DataColumn SystemVariableIdColumn {
                get {
                    return this.columnSystemVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdentityColumn {
                get {
                    return this.columnVariableGroupIdentity;
                }
            }
            
            public void AddVariableGroupExpressionAliasRow(VariableGroupExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableGroupExpressionAliasDataTable cln = ((VariableGroupExpressionAliasDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnIsExternalToVariableGroup = base.Columns["IsExternalToVariableGroup"];
                this.columnIsIntermediateVariable = base.Columns["IsIntermediateVariable"];
                this.columnVariableAlias = base.Columns["VariableAlias"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnCurrentVariableAlias = base.Columns["CurrentVariableAlias"];
                this.columnVariableGroupExpressionAliasId = base.Columns["VariableGroupExpressionAliasId"];
                this.columnSystemVariableId = base.Columns["SystemVariableId"];
                this.columnVariableGroupIdentity = base.Columns["VariableGroupIdentity"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnCategoryId = base.Columns["CategoryId"];
            }
            
            private void InitClass() {
                this.columnIsExternalToVariableGroup = new global::System.Data.DataColumn("IsExternalToVariableGroup", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExternalToVariableGroup);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnVariableGroupExpressionAliasId = new global::System.Data.DataColumn("VariableGroupExpressionAliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupExpressionAliasId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
            }
            
            public VariableGroupExpressionAliasRow NewVariableGroupExpressionAliasRow() {
                return ((VariableGroupExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupExpressionAliasRow);
            }
        }
        
        public partial class VariableGroupExpressionAliasRow : global::System.Data.DataRow {
            
            private VariableGroupExpressionAliasDataTable tableVariableGroupExpressionAlias;
            
            internal VariableGroupExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupExpressionAlias = ((VariableGroupExpressionAliasDataTable)(this.Table));
            }
            
            public bool IsExternalToVariableGroup {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupExpressionAlias.IsExternalToVariableGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExternalToVariableGroup\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.IsExternalToVariableGroupColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupExpressionAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupExpressionAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpressionAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpressionAlias.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableGroupIdentityColumn] = value;
                }
            }
            
            public bool IsVariableIdNull() {
                return this.IsNull(this.tableVariableGroupExpressionAlias.VariableIdColumn);
            }
            
            public bool IsCurrentVariableAliasNull() {
                return this.IsNull(this.tableVariableGroupExpressionAlias.CurrentVariableAliasColumn);
            }
            
            public bool IsVariableGroupExpressionAliasIdNull() {
                return this.IsNull(this.tableVariableGroupExpressionAlias.VariableGroupExpressionAliasIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
