#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableDataSet : global::System.Data.DataSet {
        
        private VariableDataTable tableVariable;
        
        private VariableExpressionDataTable tableVariableExpression;
        
        private VariableExpressionAliasDataTable tableVariableExpressionAlias;
        
        public VariableDataSet() {
            this.InitClass();
        }
        
        public VariableDataTable Variable {
            get {
                return this.tableVariable;
            }
        }
        
        public VariableExpressionDataTable VariableExpression {
            get {
                return this.tableVariableExpression;
            }
        }
        
        public VariableExpressionAliasDataTable VariableExpressionAlias {
            get {
                return this.tableVariableExpressionAlias;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            VariableDataSet cln = ((VariableDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableVariable = ((VariableDataTable)(base.Tables["Variable"]));
            if ((this.tableVariable != null)) {
                this.tableVariable.InitVars();
            }
            this.tableVariableExpression = ((VariableExpressionDataTable)(base.Tables["VariableExpression"]));
            if ((this.tableVariableExpression != null)) {
                this.tableVariableExpression.InitVars();
            }
            this.tableVariableExpressionAlias = ((VariableExpressionAliasDataTable)(base.Tables["VariableExpressionAlias"]));
            if ((this.tableVariableExpressionAlias != null)) {
                this.tableVariableExpressionAlias.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariableDataSet";
            this.tableVariable = new VariableDataTable();
            base.Tables.Add(this.tableVariable);
            this.tableVariableExpression = new VariableExpressionDataTable();
            base.Tables.Add(this.tableVariableExpression);
            this.tableVariableExpressionAlias = new VariableExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableExpressionAlias);
        }
        
        public partial class VariableDataTable : global::System.Data.TypedTableBase<VariableRow> {
            
            private global::System.Data.DataColumn columnAllowDoubleDataEntry;
            
            private global::System.Data.DataColumn columnAnswerControlSuffix;
            
            private global::System.Data.DataColumn columnAnswerWidth;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnCssClass;
            
            private global::System.Data.DataColumn columnCurrentVariableGlobalId;
            
            private global::System.Data.DataColumn columnDataEntryPrompt;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnDecimalPoints;
            
            private global::System.Data.DataColumn columnDefaultValue;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnDisplayRequiredFieldIndicator;
            
            private global::System.Data.DataColumn columnExtraLargeCssClass;
            
            private global::System.Data.DataColumn columnFieldSize;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnHasAuditData;
            
            private global::System.Data.DataColumn columnHasData;
            
            private global::System.Data.DataColumn columnHelp;
            
            private global::System.Data.DataColumn columnHint;
            
            private global::System.Data.DataColumn columnIncludeInMatrix;
            
            private global::System.Data.DataColumn columnIncludeMissingValuesForExpression;
            
            private global::System.Data.DataColumn columnIndentLevel;
            
            private global::System.Data.DataColumn columnInputMask;
            
            private global::System.Data.DataColumn columnInstructions;
            
            private global::System.Data.DataColumn columnIsActive;
            
            private global::System.Data.DataColumn columnIsDeathDate;
            
            private global::System.Data.DataColumn columnIsDiscontinuationDate;
            
            private global::System.Data.DataColumn columnIsExportable;
            
            private global::System.Data.DataColumn columnIsUsedInExternalExpression;
            
            private global::System.Data.DataColumn columnIsUsedInSubjectReport;
            
            private global::System.Data.DataColumn columnLargeCssClass;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLayoutTemplate;
            
            private global::System.Data.DataColumn columnLayoutTemplateTypeId;
            
            private global::System.Data.DataColumn columnLeftColumnWidth;
            
            private global::System.Data.DataColumn columnMatrixFormat;
            
            private global::System.Data.DataColumn columnMaxValue;
            
            private global::System.Data.DataColumn columnMediumCssClass;
            
            private global::System.Data.DataColumn columnMinValue;
            
            private global::System.Data.DataColumn columnMultiline;
            
            private global::System.Data.DataColumn columnNotNumbered;
            
            private global::System.Data.DataColumn columnNumberOfTextLines;
            
            private global::System.Data.DataColumn columnPageBreakAfter;
            
            private global::System.Data.DataColumn columnPageBreakBefore;
            
            private global::System.Data.DataColumn columnPlaceholderText;
            
            private global::System.Data.DataColumn columnPromptWidth;
            
            private global::System.Data.DataColumn columnRequiredTypeId;
            
            private global::System.Data.DataColumn columnRevision;
            
            private global::System.Data.DataColumn columnRightColumnWidth;
            
            private global::System.Data.DataColumn columnSmallCssClass;
            
            private global::System.Data.DataColumn columnSubjectSearchParameter;
            
            private global::System.Data.DataColumn columnTrackHistory;
            
            private global::System.Data.DataColumn columnUsedByExpressionInVariableGroup;
            
            private global::System.Data.DataColumn columnUsedInDataSets;
            
            private global::System.Data.DataColumn columnUsedInIntervalVariableSetting;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnVariableName;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnOriginalVariableIdentity;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableDataTable() {
                this.TableName = "Variable";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AllowDoubleDataEntryColumn {
                get {
                    return this.columnAllowDoubleDataEntry;
                }
            }
            
            public global::System.Data.DataColumn AnswerControlSuffixColumn {
                get {
                    return this.columnAnswerControlSuffix;
                }
            }
            
            public global::System.Data.DataColumn AnswerWidthColumn {
                get {
                    return this.columnAnswerWidth;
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
            
            public global::System.Data.DataColumn CurrentVariableGlobalIdColumn {
                get {
                    return this.columnCurrentVariableGlobalId;
                }
            }
            
            public global::System.Data.DataColumn DataEntryPromptColumn {
                get {
                    return this.columnDataEntryPrompt;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn DecimalPointsColumn {
                get {
                    return this.columnDecimalPoints;
                }
            }
            
            public global::System.Data.DataColumn DefaultValueColumn {
                get {
                    return this.columnDefaultValue;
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
            
            public global::System.Data.DataColumn DisplayRequiredFieldIndicatorColumn {
                get {
                    return this.columnDisplayRequiredFieldIndicator;
                }
            }
            
            public global::System.Data.DataColumn ExtraLargeCssClassColumn {
                get {
                    return this.columnExtraLargeCssClass;
                }
            }
            
            public global::System.Data.DataColumn FieldSizeColumn {
                get {
                    return this.columnFieldSize;
                }
            }
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn HasAuditDataColumn {
                get {
                    return this.columnHasAuditData;
                }
            }
            
            public global::System.Data.DataColumn HasDataColumn {
                get {
                    return this.columnHasData;
                }
            }
            
            public global::System.Data.DataColumn HelpColumn {
                get {
                    return this.columnHelp;
                }
            }
            
            public global::System.Data.DataColumn HintColumn {
                get {
                    return this.columnHint;
                }
            }
            
            public global::System.Data.DataColumn IncludeInMatrixColumn {
                get {
                    return this.columnIncludeInMatrix;
                }
            }
            
            public global::System.Data.DataColumn IncludeMissingValuesForExpressionColumn {
                get {
                    return this.columnIncludeMissingValuesForExpression;
                }
            }
            
            public global::System.Data.DataColumn IndentLevelColumn {
                get {
                    return this.columnIndentLevel;
                }
            }
            
            public global::System.Data.DataColumn InputMaskColumn {
                get {
                    return this.columnInputMask;
                }
            }
            
            public global::System.Data.DataColumn InstructionsColumn {
                get {
                    return this.columnInstructions;
                }
            }
            
            public global::System.Data.DataColumn IsActiveColumn {
                get {
                    return this.columnIsActive;
                }
            }
            
            public global::System.Data.DataColumn IsDeathDateColumn {
                get {
                    return this.columnIsDeathDate;
                }
            }
            
            public global::System.Data.DataColumn IsDiscontinuationDateColumn {
                get {
                    return this.columnIsDiscontinuationDate;
                }
            }
            
            public global::System.Data.DataColumn IsExportableColumn {
                get {
                    return this.columnIsExportable;
                }
            }
            
            public global::System.Data.DataColumn IsUsedInExternalExpressionColumn {
                get {
                    return this.columnIsUsedInExternalExpression;
                }
            }
            
            public global::System.Data.DataColumn IsUsedInSubjectReportColumn {
                get {
                    return this.columnIsUsedInSubjectReport;
                }
            }
            
            public global::System.Data.DataColumn LargeCssClassColumn {
                get {
                    return this.columnLargeCssClass;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateColumn {
                get {
                    return this.columnLayoutTemplate;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateTypeIdColumn {
                get {
                    return this.columnLayoutTemplateTypeId;
                }
            }
            
            public global::System.Data.DataColumn LeftColumnWidthColumn {
                get {
                    return this.columnLeftColumnWidth;
                }
            }
            
            public global::System.Data.DataColumn MatrixFormatColumn {
                get {
                    return this.columnMatrixFormat;
                }
            }
            
            public global::System.Data.DataColumn MaxValueColumn {
                get {
                    return this.columnMaxValue;
                }
            }
            
            public global::System.Data.DataColumn MediumCssClassColumn {
                get {
                    return this.columnMediumCssClass;
                }
            }
            
            public global::System.Data.DataColumn MinValueColumn {
                get {
                    return this.columnMinValue;
                }
            }
            
            public global::System.Data.DataColumn MultilineColumn {
                get {
                    return this.columnMultiline;
                }
            }
            
            public global::System.Data.DataColumn NotNumberedColumn {
                get {
                    return this.columnNotNumbered;
                }
            }
            
            public global::System.Data.DataColumn NumberOfTextLinesColumn {
                get {
                    return this.columnNumberOfTextLines;
                }
            }
            
            public global::System.Data.DataColumn PageBreakAfterColumn {
                get {
                    return this.columnPageBreakAfter;
                }
            }
            
            public global::System.Data.DataColumn PageBreakBeforeColumn {
                get {
                    return this.columnPageBreakBefore;
                }
            }
            
            public global::System.Data.DataColumn PlaceholderTextColumn {
                get {
                    return this.columnPlaceholderText;
                }
            }
            
            public global::System.Data.DataColumn PromptWidthColumn {
                get {
                    return this.columnPromptWidth;
                }
            }
            
            public global::System.Data.DataColumn RequiredTypeIdColumn {
                get {
                    return this.columnRequiredTypeId;
                }
            }
            
            public global::System.Data.DataColumn RevisionColumn {
                get {
                    return this.columnRevision;
                }
            }
            
            public global::System.Data.DataColumn RightColumnWidthColumn {
                get {
                    return this.columnRightColumnWidth;
                }
            }
            
            public global::System.Data.DataColumn SmallCssClassColumn {
                get {
                    return this.columnSmallCssClass;
                }
            }
            
            public global::System.Data.DataColumn SubjectSearchParameterColumn {
                get {
                    return this.columnSubjectSearchParameter;
                }
            }
            
            public global::System.Data.DataColumn TrackHistoryColumn {
                get {
                    return this.columnTrackHistory;
                }
            }
            
            public global::System.Data.DataColumn UsedByExpressionInVariableGroupColumn {
                get {
                    return this.columnUsedByExpressionInVariableGroup;
                }
            }
            
            public global::System.Data.DataColumn UsedInDataSetsColumn {
                get {
                    return this.columnUsedInDataSets;
                }
            }
            
            public global::System.Data.DataColumn UsedInIntervalVariableSettingColumn {
                get {
                    return this.columnUsedInIntervalVariableSetting;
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
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdentityColumn {
                get {
                    return this.columnVariableIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariableNameColumn {
                get {
                    return this.columnVariableName;
                }
            }
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn OriginalVariableIdentityColumn {
                get {
                    return this.columnOriginalVariableIdentity;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public VariableRow this[int index] {
                get {
                    return ((VariableRow)(this.Rows[index]));
                }
            }
            
            public void AddVariableRow(VariableRow row) {
                this.Rows.Add(row);
            }
            
            public VariableRow FindByVariableIdentity(int VariableIdentity) {
                return ((VariableRow)(this.Rows.Find(new object[] {
                            VariableIdentity})));
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableDataTable cln = ((VariableDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnAllowDoubleDataEntry = base.Columns["AllowDoubleDataEntry"];
                this.columnAnswerControlSuffix = base.Columns["AnswerControlSuffix"];
                this.columnAnswerWidth = base.Columns["AnswerWidth"];
                this.columnCategoryId = base.Columns["CategoryId"];
                this.columnCssClass = base.Columns["CssClass"];
                this.columnCurrentVariableGlobalId = base.Columns["CurrentVariableGlobalId"];
                this.columnDataEntryPrompt = base.Columns["DataEntryPrompt"];
                this.columnDataExportName = base.Columns["DataExportName"];
                this.columnDecimalPoints = base.Columns["DecimalPoints"];
                this.columnDefaultValue = base.Columns["DefaultValue"];
                this.columnDescription = base.Columns["Description"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnDisplayRequiredFieldIndicator = base.Columns["DisplayRequiredFieldIndicator"];
                this.columnExtraLargeCssClass = base.Columns["ExtraLargeCssClass"];
                this.columnFieldSize = base.Columns["FieldSize"];
                this.columnGlobalId = base.Columns["GlobalId"];
                this.columnHasAuditData = base.Columns["HasAuditData"];
                this.columnHasData = base.Columns["HasData"];
                this.columnHelp = base.Columns["Help"];
                this.columnHint = base.Columns["Hint"];
                this.columnIncludeInMatrix = base.Columns["IncludeInMatrix"];
                this.columnIncludeMissingValuesForExpression = base.Columns["IncludeMissingValuesForExpression"];
                this.columnIndentLevel = base.Columns["IndentLevel"];
                this.columnInputMask = base.Columns["InputMask"];
                this.columnInstructions = base.Columns["Instructions"];
                this.columnIsActive = base.Columns["IsActive"];
                this.columnIsDeathDate = base.Columns["IsDeathDate"];
                this.columnIsDiscontinuationDate = base.Columns["IsDiscontinuationDate"];
                this.columnIsExportable = base.Columns["IsExportable"];
                this.columnIsUsedInExternalExpression = base.Columns["IsUsedInExternalExpression"];
                this.columnIsUsedInSubjectReport = base.Columns["IsUsedInSubjectReport"];
                this.columnLargeCssClass = base.Columns["LargeCssClass"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLayoutTemplate = base.Columns["LayoutTemplate"];
                this.columnLayoutTemplateTypeId = base.Columns["LayoutTemplateTypeId"];
                this.columnLeftColumnWidth = base.Columns["LeftColumnWidth"];
                this.columnMatrixFormat = base.Columns["MatrixFormat"];
                this.columnMaxValue = base.Columns["MaxValue"];
                this.columnMediumCssClass = base.Columns["MediumCssClass"];
                this.columnMinValue = base.Columns["MinValue"];
                this.columnMultiline = base.Columns["Multiline"];
                this.columnNotNumbered = base.Columns["NotNumbered"];
                this.columnNumberOfTextLines = base.Columns["NumberOfTextLines"];
                this.columnPageBreakAfter = base.Columns["PageBreakAfter"];
                this.columnPageBreakBefore = base.Columns["PageBreakBefore"];
                this.columnPlaceholderText = base.Columns["PlaceholderText"];
                this.columnPromptWidth = base.Columns["PromptWidth"];
                this.columnRequiredTypeId = base.Columns["RequiredTypeId"];
                this.columnRevision = base.Columns["Revision"];
                this.columnRightColumnWidth = base.Columns["RightColumnWidth"];
                this.columnSmallCssClass = base.Columns["SmallCssClass"];
                this.columnSubjectSearchParameter = base.Columns["SubjectSearchParameter"];
                this.columnTrackHistory = base.Columns["TrackHistory"];
                this.columnUsedByExpressionInVariableGroup = base.Columns["UsedByExpressionInVariableGroup"];
                this.columnUsedInDataSets = base.Columns["UsedInDataSets"];
                this.columnUsedInIntervalVariableSetting = base.Columns["UsedInIntervalVariableSetting"];
                this.columnVariableGroupId = base.Columns["VariableGroupId"];
                this.columnVariableGroupIdentity = base.Columns["VariableGroupIdentity"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnVariableIdentity = base.Columns["VariableIdentity"];
                this.columnVariableName = base.Columns["VariableName"];
                this.columnVariableTypeId = base.Columns["VariableTypeId"];
                this.columnOriginalVariableIdentity = base.Columns["OriginalVariableIdentity"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnAllowDoubleDataEntry = new global::System.Data.DataColumn("AllowDoubleDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowDoubleDataEntry);
                this.columnAnswerControlSuffix = new global::System.Data.DataColumn("AnswerControlSuffix", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnswerControlSuffix);
                this.columnAnswerWidth = new global::System.Data.DataColumn("AnswerWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnswerWidth);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnCssClass = new global::System.Data.DataColumn("CssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCssClass);
                this.columnCurrentVariableGlobalId = new global::System.Data.DataColumn("CurrentVariableGlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableGlobalId);
                this.columnDataEntryPrompt = new global::System.Data.DataColumn("DataEntryPrompt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryPrompt);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnDecimalPoints = new global::System.Data.DataColumn("DecimalPoints", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDecimalPoints);
                this.columnDefaultValue = new global::System.Data.DataColumn("DefaultValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultValue);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnDisplayRequiredFieldIndicator = new global::System.Data.DataColumn("DisplayRequiredFieldIndicator", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayRequiredFieldIndicator);
                this.columnExtraLargeCssClass = new global::System.Data.DataColumn("ExtraLargeCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtraLargeCssClass);
                this.columnFieldSize = new global::System.Data.DataColumn("FieldSize", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFieldSize);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnHasAuditData = new global::System.Data.DataColumn("HasAuditData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasAuditData);
                this.columnHasData = new global::System.Data.DataColumn("HasData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasData);
                this.columnHelp = new global::System.Data.DataColumn("Help", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHelp);
                this.columnHint = new global::System.Data.DataColumn("Hint", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHint);
                this.columnIncludeInMatrix = new global::System.Data.DataColumn("IncludeInMatrix", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeInMatrix);
                this.columnIncludeMissingValuesForExpression = new global::System.Data.DataColumn("IncludeMissingValuesForExpression", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeMissingValuesForExpression);
                this.columnIndentLevel = new global::System.Data.DataColumn("IndentLevel", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndentLevel);
                this.columnInputMask = new global::System.Data.DataColumn("InputMask", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInputMask);
                this.columnInstructions = new global::System.Data.DataColumn("Instructions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInstructions);
                this.columnIsActive = new global::System.Data.DataColumn("IsActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActive);
                this.columnIsDeathDate = new global::System.Data.DataColumn("IsDeathDate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDeathDate);
                this.columnIsDiscontinuationDate = new global::System.Data.DataColumn("IsDiscontinuationDate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDiscontinuationDate);
                this.columnIsExportable = new global::System.Data.DataColumn("IsExportable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExportable);
                this.columnIsUsedInExternalExpression = new global::System.Data.DataColumn("IsUsedInExternalExpression", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUsedInExternalExpression);
                this.columnIsUsedInSubjectReport = new global::System.Data.DataColumn("IsUsedInSubjectReport", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUsedInSubjectReport);
                this.columnLargeCssClass = new global::System.Data.DataColumn("LargeCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLargeCssClass);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLayoutTemplate = new global::System.Data.DataColumn("LayoutTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplate);
                this.columnLayoutTemplateTypeId = new global::System.Data.DataColumn("LayoutTemplateTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateTypeId);
                this.columnLeftColumnWidth = new global::System.Data.DataColumn("LeftColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLeftColumnWidth);
                this.columnMatrixFormat = new global::System.Data.DataColumn("MatrixFormat", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMatrixFormat);
                this.columnMaxValue = new global::System.Data.DataColumn("MaxValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxValue);
                this.columnMediumCssClass = new global::System.Data.DataColumn("MediumCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMediumCssClass);
                this.columnMinValue = new global::System.Data.DataColumn("MinValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinValue);
                this.columnMultiline = new global::System.Data.DataColumn("Multiline", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMultiline);
                this.columnNotNumbered = new global::System.Data.DataColumn("NotNumbered", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotNumbered);
                this.columnNumberOfTextLines = new global::System.Data.DataColumn("NumberOfTextLines", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfTextLines);
                this.columnPageBreakAfter = new global::System.Data.DataColumn("PageBreakAfter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageBreakAfter);
                this.columnPageBreakBefore = new global::System.Data.DataColumn("PageBreakBefore", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageBreakBefore);
                this.columnPlaceholderText = new global::System.Data.DataColumn("PlaceholderText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlaceholderText);
                this.columnPromptWidth = new global::System.Data.DataColumn("PromptWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPromptWidth);
                this.columnRequiredTypeId = new global::System.Data.DataColumn("RequiredTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRequiredTypeId);
                this.columnRevision = new global::System.Data.DataColumn("Revision", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevision);
                this.columnRightColumnWidth = new global::System.Data.DataColumn("RightColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRightColumnWidth);
                this.columnSmallCssClass = new global::System.Data.DataColumn("SmallCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmallCssClass);
                this.columnSubjectSearchParameter = new global::System.Data.DataColumn("SubjectSearchParameter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectSearchParameter);
                this.columnTrackHistory = new global::System.Data.DataColumn("TrackHistory", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrackHistory);
                this.columnUsedByExpressionInVariableGroup = new global::System.Data.DataColumn("UsedByExpressionInVariableGroup", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsedByExpressionInVariableGroup);
                this.columnUsedInDataSets = new global::System.Data.DataColumn("UsedInDataSets", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsedInDataSets);
                this.columnUsedInIntervalVariableSetting = new global::System.Data.DataColumn("UsedInIntervalVariableSetting", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsedInIntervalVariableSetting);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnVariableName = new global::System.Data.DataColumn("VariableName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableName);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnOriginalVariableIdentity = new global::System.Data.DataColumn("OriginalVariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOriginalVariableIdentity);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableIdentity}, true));
                this.columnVariableIdentity.AutoIncrement = true;
                this.columnVariableIdentity.AutoIncrementSeed = -1;
                this.columnVariableIdentity.AutoIncrementStep = -1;
                this.columnVariableIdentity.AllowDBNull = false;
                this.columnVariableIdentity.Unique = true;
            }
            
            public VariableRow NewVariableRow() {
                return ((VariableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableRow);
            }
        }
        
        public partial class VariableRow : global::System.Data.DataRow {
            
            private VariableDataTable tableVariable;
            
            internal VariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariable = ((VariableDataTable)(this.Table));
            }
            
            public bool AllowDoubleDataEntry {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.AllowDoubleDataEntryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AllowDoubleDataEntry\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.AllowDoubleDataEntryColumn] = value;
                }
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.CategoryIdColumn] = value;
                }
            }
            
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableVariable.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.DataExportNameColumn] = value;
                }
            }
            
            public bool IsActive {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IsActiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsActive\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IsActiveColumn] = value;
                }
            }
            
            public bool IsExportable {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IsExportableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExportable\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IsExportableColumn] = value;
                }
            }
            
            public bool IsUsedInExternalExpression {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IsUsedInExternalExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsUsedInExternalExpression\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IsUsedInExternalExpressionColumn] = value;
                }
            }
            
            public int RequiredTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.RequiredTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RequiredTypeId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.RequiredTypeIdColumn] = value;
                }
            }
            
            public int Revision {
                get {
                    try {
                        return ((int)(this[this.tableVariable.RevisionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Revision\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.RevisionColumn] = value;
                }
            }
            
            public bool UsedByExpressionInVariableGroup {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.UsedByExpressionInVariableGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UsedByExpressionInVariableGroup\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.UsedByExpressionInVariableGroupColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.VariableGroupIdColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariable.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.VariableGroupIdentityColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.VariableIdColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    return ((int)(this[this.tableVariable.VariableIdentityColumn]));
                }
                set {
                    this[this.tableVariable.VariableIdentityColumn] = value;
                }
            }
            
            public string VariableName {
                get {
                    try {
                        return ((string)(this[this.tableVariable.VariableNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableName\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.VariableNameColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.VariableTypeIdColumn] = value;
                }
            }
            
            public int OriginalVariableIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariable.OriginalVariableIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OriginalVariableIdentity\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.OriginalVariableIdentityColumn] = value;
                }
            }
            
            public bool IsDataExportNameNull() {
                return this.IsNull(this.tableVariable.DataExportNameColumn);
            }
            
            public bool IsVariableNameNull() {
                return this.IsNull(this.tableVariable.VariableNameColumn);
            }
        }
        
        public partial class VariableExpressionDataTable : global::System.Data.TypedTableBase<VariableExpressionRow> {
            
            private global::System.Data.DataColumn columnConsolidatedExpression;
            
            private global::System.Data.DataColumn columnConsolidatedUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableExpressionDataTable() {
                this.TableName = "VariableExpression";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn ConsolidatedExpressionColumn {
                get {
                    return this.columnConsolidatedExpression;
                }
            }
            
            public global::System.Data.DataColumn ConsolidatedUserDefinedFunctionsColumn {
                get {
                    return this.columnConsolidatedUserDefinedFunctions;
                }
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
            
            public global::System.Data.DataColumn VariableIdentityColumn {
                get {
                    return this.columnVariableIdentity;
                }
            }
            
            public void AddVariableExpressionRow(VariableExpressionRow row) {
                this.Rows.Add(row);
            }
            
            public VariableExpressionRow FindByVariableIdentity(int VariableIdentity) {
                return ((VariableExpressionRow)(this.Rows.Find(new object[] {
                            VariableIdentity})));
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableExpressionDataTable cln = ((VariableExpressionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnConsolidatedExpression = base.Columns["ConsolidatedExpression"];
                this.columnConsolidatedUserDefinedFunctions = base.Columns["ConsolidatedUserDefinedFunctions"];
                this.columnExecutableExpression = base.Columns["ExecutableExpression"];
                this.columnExecutableUserDefinedFunctions = base.Columns["ExecutableUserDefinedFunctions"];
                this.columnExpression = base.Columns["Expression"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnUserDefinedFunctions = base.Columns["UserDefinedFunctions"];
                this.columnVariableIdentity = base.Columns["VariableIdentity"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnConsolidatedExpression = new global::System.Data.DataColumn("ConsolidatedExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConsolidatedExpression);
                this.columnConsolidatedUserDefinedFunctions = new global::System.Data.DataColumn("ConsolidatedUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConsolidatedUserDefinedFunctions);
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableExpressionKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableIdentity}, true));
                this.columnVariableIdentity.AllowDBNull = false;
                this.columnVariableIdentity.Unique = true;
            }
            
            public VariableExpressionRow NewVariableExpressionRow() {
                return ((VariableExpressionRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableExpressionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableExpressionRow);
            }
        }
        
        public partial class VariableExpressionRow : global::System.Data.DataRow {
            
            private VariableExpressionDataTable tableVariableExpression;
            
            internal VariableExpressionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableExpression = ((VariableExpressionDataTable)(this.Table));
            }
            
            public string ConsolidatedExpression {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.ConsolidatedExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConsolidatedExpression\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.ConsolidatedExpressionColumn] = value;
                }
            }
            
            public string ConsolidatedUserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.ConsolidatedUserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ConsolidatedUserDefinedFunctions\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.ConsolidatedUserDefinedFunctionsColumn] = value;
                }
            }
            
            public string ExecutableExpression {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.ExecutableExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableExpression\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.ExecutableExpressionColumn] = value;
                }
            }
            
            public string ExecutableUserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.ExecutableUserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableUserDefinedFunctions\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.ExecutableUserDefinedFunctionsColumn] = value;
                }
            }
            
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.ExpressionColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpression.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpression.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'VariableExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpression.UserDefinedFunctionsColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    return ((int)(this[this.tableVariableExpression.VariableIdentityColumn]));
                }
                set {
                    this[this.tableVariableExpression.VariableIdentityColumn] = value;
                }
            }
        }
        
        public partial class VariableExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnIsExternalToVariableGroup;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnVariableExpressionAliasId;
            
            public VariableExpressionAliasDataTable() {
                this.TableName = "VariableExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CurrentVariableAliasColumn {
                get {
                    return this.columnCurrentVariableAlias;
                }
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
            
            public global::System.Data.DataColumn SystemVariableIdColumn {
                get {
                    return this.columnSystemVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableAliasColumn {
                get {
                    return this.columnVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdentityColumn {
                get {
                    return this.columnVariableGroupIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdentityColumn {
                get {
                    return this.columnVariableIdentity;
                }
            }
            
            public void AddVariableExpressionAliasRow(VariableExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableExpressionAliasDataTable cln = ((VariableExpressionAliasDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnCurrentVariableAlias = base.Columns["CurrentVariableAlias"];
                this.columnIsExternalToVariableGroup = base.Columns["IsExternalToVariableGroup"];
                this.columnIsIntermediateVariable = base.Columns["IsIntermediateVariable"];
                this.columnSystemVariableId = base.Columns["SystemVariableId"];
                this.columnVariableAlias = base.Columns["VariableAlias"];
                this.columnVariableGroupIdentity = base.Columns["VariableGroupIdentity"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnVariableIdentity = base.Columns["VariableIdentity"];
                this.columnVariableExpressionAliasId = base.Columns["VariableExpressionAliasId"];
            }
            
            private void InitClass() {
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnIsExternalToVariableGroup = new global::System.Data.DataColumn("IsExternalToVariableGroup", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExternalToVariableGroup);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnVariableExpressionAliasId = new global::System.Data.DataColumn("VariableExpressionAliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableExpressionAliasId);
            }
            
            public VariableExpressionAliasRow NewVariableExpressionAliasRow() {
                return ((VariableExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableExpressionAliasRow);
            }
        }
        
        public partial class VariableExpressionAliasRow : global::System.Data.DataRow {
            
            private VariableExpressionAliasDataTable tableVariableExpressionAlias;
            
            internal VariableExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableExpressionAlias = ((VariableExpressionAliasDataTable)(this.Table));
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpressionAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public bool IsExternalToVariableGroup {
                get {
                    try {
                        return ((bool)(this[this.tableVariableExpressionAlias.IsExternalToVariableGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExternalToVariableGroup\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.IsExternalToVariableGroupColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableVariableExpressionAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.VariableGroupIdentityColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.VariableIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableIdentity\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.VariableIdentityColumn] = value;
                }
            }
            
            public bool IsCurrentVariableAliasNull() {
                return this.IsNull(this.tableVariableExpressionAlias.CurrentVariableAliasColumn);
            }
        }
    }
}

#pragma warning restore 1591
