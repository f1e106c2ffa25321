#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableDataEntryDataSet : global::System.Data.DataSet {
        
        private HiddenVariableDataTable tableHiddenVariable;
        
        private ScreeningExpressionDataTable tableScreeningExpression;
        
        private ScreeningExpressionAliasDataTable tableScreeningExpressionAlias;
        
        private VariableDataTable tableVariable;
        
        private VariableExpressionAliasDataTable tableVariableExpressionAlias;
        
        private VariableGroupDataTable tableVariableGroup;
        
        private VariableGroupExpressionAliasDataTable tableVariableGroupExpressionAlias;
        
        private VariableGroupSetExpressionDataTable tableVariableGroupSetExpression;
        
        private VariableGroupSetExpressionAliasDataTable tableVariableGroupSetExpressionAlias;
        
        private VariableGroupStatusDataTable tableVariableGroupStatus;
        
        private VariableMissingValueDataTable tableVariableMissingValue;
        
        private VariablePickListElementDataTable tableVariablePickListElement;
        
        private VariableValueDataTable tableVariableValue;
        
        public VariableDataEntryDataSet() {
            this.InitClass();
        }
        
        public HiddenVariableDataTable HiddenVariable {
            get {
                return this.tableHiddenVariable;
            }
        }
        
        public ScreeningExpressionDataTable ScreeningExpression {
            get {
                return this.tableScreeningExpression;
            }
        }
        
        public ScreeningExpressionAliasDataTable ScreeningExpressionAlias {
            get {
                return this.tableScreeningExpressionAlias;
            }
        }
        
        public VariableDataTable Variable {
            get {
                return this.tableVariable;
            }
        }
        
        public VariableExpressionAliasDataTable VariableExpressionAlias {
            get {
                return this.tableVariableExpressionAlias;
            }
        }
        
        public VariableGroupDataTable VariableGroup {
            get {
                return this.tableVariableGroup;
            }
        }
        
        public VariableGroupExpressionAliasDataTable VariableGroupExpressionAlias {
            get {
                return this.tableVariableGroupExpressionAlias;
            }
        }
        
        public VariableGroupSetExpressionDataTable VariableGroupSetExpression {
            get {
                return this.tableVariableGroupSetExpression;
            }
        }
        
        public VariableGroupSetExpressionAliasDataTable VariableGroupSetExpressionAlias {
            get {
                return this.tableVariableGroupSetExpressionAlias;
            }
        }
        
        public VariableGroupStatusDataTable VariableGroupStatus {
            get {
                return this.tableVariableGroupStatus;
            }
        }
        
        public VariableMissingValueDataTable VariableMissingValue {
            get {
                return this.tableVariableMissingValue;
            }
        }
        
        public VariablePickListElementDataTable VariablePickListElement {
            get {
                return this.tableVariablePickListElement;
            }
        }
        
        public VariableValueDataTable VariableValue {
            get {
                return this.tableVariableValue;
            }
        }
        
        public VariableValueRow FindVariableValueRow(int variableId) {
            return global::CymeVik.Core.VariableDataEntryDataSetUtils.FindVariableValueRow(this, variableId);
        }
        
        public bool HasValue(int variableId) {
            return global::CymeVik.Core.VariableDataEntryDataSetUtils.HasValue(this, variableId);
        }
        
        public global::System.Data.DataColumn GetVariableValueColumn() {
            return this.tableVariableValue.VariableValueColumn;
        }
        
        public global::System.Data.DataColumn GetVariableValueMemoColumn() {
            return this.tableVariableValue.MemoColumn;
        }
        
        public global::System.Data.DataColumn GetLastUpdateUserIdColumn() {
            return this.tableVariableValue.LastUpdateUserIdColumn;
        }
        
        private void InitClass() {
            this.DataSetName = "VariableDataEntryDataSet";
            this.tableHiddenVariable = new HiddenVariableDataTable();
            base.Tables.Add(this.tableHiddenVariable);
            this.tableScreeningExpression = new ScreeningExpressionDataTable();
            base.Tables.Add(this.tableScreeningExpression);
            this.tableScreeningExpressionAlias = new ScreeningExpressionAliasDataTable();
            base.Tables.Add(this.tableScreeningExpressionAlias);
            this.tableVariable = new VariableDataTable();
            base.Tables.Add(this.tableVariable);
            this.tableVariableExpressionAlias = new VariableExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableExpressionAlias);
            this.tableVariableGroup = new VariableGroupDataTable();
            base.Tables.Add(this.tableVariableGroup);
            this.tableVariableGroupExpressionAlias = new VariableGroupExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableGroupExpressionAlias);
            this.tableVariableGroupSetExpression = new VariableGroupSetExpressionDataTable();
            base.Tables.Add(this.tableVariableGroupSetExpression);
            this.tableVariableGroupSetExpressionAlias = new VariableGroupSetExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableGroupSetExpressionAlias);
            this.tableVariableGroupStatus = new VariableGroupStatusDataTable();
            base.Tables.Add(this.tableVariableGroupStatus);
            this.tableVariableMissingValue = new VariableMissingValueDataTable();
            base.Tables.Add(this.tableVariableMissingValue);
            this.tableVariablePickListElement = new VariablePickListElementDataTable();
            base.Tables.Add(this.tableVariablePickListElement);
            this.tableVariableValue = new VariableValueDataTable();
            base.Tables.Add(this.tableVariableValue);
        }
        
        public partial class HiddenVariableDataTable : global::System.Data.TypedTableBase<HiddenVariableRow> {
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            public HiddenVariableDataTable() {
                this.TableName = "HiddenVariable";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public void AddHiddenVariableRow(HiddenVariableRow row) {
                this.Rows.Add(row);
            }
            
            public HiddenVariableRow FindByVariableId(int VariableId) {
                return ((HiddenVariableRow)(this.Rows.Find(new object[] {
                            VariableId})));
            }
            
            private void InitClass() {
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("HiddenVariableKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableId.Unique = true;
            }
            
            public HiddenVariableRow NewHiddenVariableRow() {
                return ((HiddenVariableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HiddenVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(HiddenVariableRow);
            }
        }
        
        public partial class HiddenVariableRow : global::System.Data.DataRow {
            
            private HiddenVariableDataTable tableHiddenVariable;
            
            internal HiddenVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHiddenVariable = ((HiddenVariableDataTable)(this.Table));
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableHiddenVariable.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'HiddenVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHiddenVariable.CategoryIdColumn] = value;
                }
            }
            
            public int EncounterId {
                get {
                    try {
                        return ((int)(this[this.tableHiddenVariable.EncounterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterId\' in table \'HiddenVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHiddenVariable.EncounterIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableHiddenVariable.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'HiddenVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHiddenVariable.ProjectIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableHiddenVariable.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'HiddenVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHiddenVariable.SubjectIdColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableHiddenVariable.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'HiddenVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHiddenVariable.VariableGroupIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableHiddenVariable.VariableIdColumn]));
                }
                set {
                    this[this.tableHiddenVariable.VariableIdColumn] = value;
                }
            }
        }
        
        public partial class ScreeningExpressionDataTable : global::System.Data.TypedTableBase<ScreeningExpressionRow> {
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnHasAssignments;
            
            private global::System.Data.DataColumn columnNeedToRecreate;
            
            public ScreeningExpressionDataTable() {
                this.TableName = "ScreeningExpression";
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
            
            public global::System.Data.DataColumn HasAssignmentsColumn {
                get {
                    return this.columnHasAssignments;
                }
            }
            
            public global::System.Data.DataColumn NeedToRecreateColumn {
                get {
                    return this.columnNeedToRecreate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public ScreeningExpressionRow this[int index] {
                get {
                    return ((ScreeningExpressionRow)(this.Rows[index]));
                }
            }
            
            private void InitClass() {
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnHasAssignments = new global::System.Data.DataColumn("HasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasAssignments);
                this.columnNeedToRecreate = new global::System.Data.DataColumn("NeedToRecreate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNeedToRecreate);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScreeningExpressionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ScreeningExpressionRow);
            }
        }
        
        public partial class ScreeningExpressionRow : global::System.Data.DataRow {
            
            private ScreeningExpressionDataTable tableScreeningExpression;
            
            internal ScreeningExpressionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScreeningExpression = ((ScreeningExpressionDataTable)(this.Table));
            }
            
            public bool NeedToRecreate {
                get {
                    try {
                        return ((bool)(this[this.tableScreeningExpression.NeedToRecreateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NeedToRecreate\' in table \'ScreeningExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpression.NeedToRecreateColumn] = value;
                }
            }
        }
        
        public partial class ScreeningExpressionAliasDataTable : global::System.Data.TypedTableBase<ScreeningExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnAliasVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            public ScreeningExpressionAliasDataTable() {
                this.TableName = "ScreeningExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AliasVariableGroupIdColumn {
                get {
                    return this.columnAliasVariableGroupId;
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
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public void AddScreeningExpressionAliasRow(ScreeningExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAliasVariableGroupId = new global::System.Data.DataColumn("AliasVariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasVariableGroupId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
            }
            
            public ScreeningExpressionAliasRow NewScreeningExpressionAliasRow() {
                return ((ScreeningExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScreeningExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ScreeningExpressionAliasRow);
            }
        }
        
        public partial class ScreeningExpressionAliasRow : global::System.Data.DataRow {
            
            private ScreeningExpressionAliasDataTable tableScreeningExpressionAlias;
            
            internal ScreeningExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScreeningExpressionAlias = ((ScreeningExpressionAliasDataTable)(this.Table));
            }
            
            public int AliasVariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.AliasVariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasVariableGroupId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.AliasVariableGroupIdColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableScreeningExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableTypeIdColumn] = value;
                }
            }
        }
        
        public partial class VariableDataTable : global::System.Data.TypedTableBase<VariableRow> {
            
            private global::System.Data.DataColumn columnAnswerControlSuffix;
            
            private global::System.Data.DataColumn columnAnswerWidth;
            
            private global::System.Data.DataColumn columnCssClass;
            
            private global::System.Data.DataColumn columnDataEntryPrompt;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnDefaultValue;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnDisplayRequiredFieldIndicator;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnExtraLargeCssClass;
            
            private global::System.Data.DataColumn columnFieldSize;
            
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
            
            private global::System.Data.DataColumn columnLargeCssClass;
            
            private global::System.Data.DataColumn columnLayoutTemplate;
            
            private global::System.Data.DataColumn columnLeftColumnWidth;
            
            private global::System.Data.DataColumn columnMaxValue;
            
            private global::System.Data.DataColumn columnMediumCssClass;
            
            private global::System.Data.DataColumn columnMinValue;
            
            private global::System.Data.DataColumn columnNumberOfTextLines;
            
            private global::System.Data.DataColumn columnPlaceholderText;
            
            private global::System.Data.DataColumn columnPromptWidth;
            
            private global::System.Data.DataColumn columnRightColumnWidth;
            
            private global::System.Data.DataColumn columnSmallCssClass;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnLayoutTemplateTypeId;
            
            private global::System.Data.DataColumn columnMatrixFormat;
            
            private global::System.Data.DataColumn columnMultiline;
            
            private global::System.Data.DataColumn columnNotNumbered;
            
            private global::System.Data.DataColumn columnPageBreakAfter;
            
            private global::System.Data.DataColumn columnPageBreakBefore;
            
            private global::System.Data.DataColumn columnRequiredTypeId;
            
            private global::System.Data.DataColumn columnUseChangeReason;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnVariableName;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            public VariableDataTable() {
                this.TableName = "Variable";
                this.InitClass();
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
            
            public global::System.Data.DataColumn CssClassColumn {
                get {
                    return this.columnCssClass;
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
            
            public global::System.Data.DataColumn DefaultValueColumn {
                get {
                    return this.columnDefaultValue;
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
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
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
            
            public global::System.Data.DataColumn LargeCssClassColumn {
                get {
                    return this.columnLargeCssClass;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateColumn {
                get {
                    return this.columnLayoutTemplate;
                }
            }
            
            public global::System.Data.DataColumn LeftColumnWidthColumn {
                get {
                    return this.columnLeftColumnWidth;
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
            
            public global::System.Data.DataColumn NumberOfTextLinesColumn {
                get {
                    return this.columnNumberOfTextLines;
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
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateTypeIdColumn {
                get {
                    return this.columnLayoutTemplateTypeId;
                }
            }
            
            public global::System.Data.DataColumn MatrixFormatColumn {
                get {
                    return this.columnMatrixFormat;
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
            
            public global::System.Data.DataColumn RequiredTypeIdColumn {
                get {
                    return this.columnRequiredTypeId;
                }
            }
            
            public global::System.Data.DataColumn UseChangeReasonColumn {
                get {
                    return this.columnUseChangeReason;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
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
            
            public VariableRow FindByVariableId(int VariableId) {
                return ((VariableRow)(this.Rows.Find(new object[] {
                            VariableId})));
            }
            
            private void InitClass() {
                this.columnAnswerControlSuffix = new global::System.Data.DataColumn("AnswerControlSuffix", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnswerControlSuffix);
                this.columnAnswerWidth = new global::System.Data.DataColumn("AnswerWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnswerWidth);
                this.columnCssClass = new global::System.Data.DataColumn("CssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCssClass);
                this.columnDataEntryPrompt = new global::System.Data.DataColumn("DataEntryPrompt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryPrompt);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnDefaultValue = new global::System.Data.DataColumn("DefaultValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultValue);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnDisplayRequiredFieldIndicator = new global::System.Data.DataColumn("DisplayRequiredFieldIndicator", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayRequiredFieldIndicator);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnExtraLargeCssClass = new global::System.Data.DataColumn("ExtraLargeCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtraLargeCssClass);
                this.columnFieldSize = new global::System.Data.DataColumn("FieldSize", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFieldSize);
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
                this.columnLargeCssClass = new global::System.Data.DataColumn("LargeCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLargeCssClass);
                this.columnLayoutTemplate = new global::System.Data.DataColumn("LayoutTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplate);
                this.columnLeftColumnWidth = new global::System.Data.DataColumn("LeftColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLeftColumnWidth);
                this.columnMaxValue = new global::System.Data.DataColumn("MaxValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxValue);
                this.columnMediumCssClass = new global::System.Data.DataColumn("MediumCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMediumCssClass);
                this.columnMinValue = new global::System.Data.DataColumn("MinValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinValue);
                this.columnNumberOfTextLines = new global::System.Data.DataColumn("NumberOfTextLines", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfTextLines);
                this.columnPlaceholderText = new global::System.Data.DataColumn("PlaceholderText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlaceholderText);
                this.columnPromptWidth = new global::System.Data.DataColumn("PromptWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPromptWidth);
                this.columnRightColumnWidth = new global::System.Data.DataColumn("RightColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRightColumnWidth);
                this.columnSmallCssClass = new global::System.Data.DataColumn("SmallCssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmallCssClass);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnLayoutTemplateTypeId = new global::System.Data.DataColumn("LayoutTemplateTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateTypeId);
                this.columnMatrixFormat = new global::System.Data.DataColumn("MatrixFormat", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMatrixFormat);
                this.columnMultiline = new global::System.Data.DataColumn("Multiline", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMultiline);
                this.columnNotNumbered = new global::System.Data.DataColumn("NotNumbered", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotNumbered);
                this.columnPageBreakAfter = new global::System.Data.DataColumn("PageBreakAfter", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageBreakAfter);
                this.columnPageBreakBefore = new global::System.Data.DataColumn("PageBreakBefore", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageBreakBefore);
                this.columnRequiredTypeId = new global::System.Data.DataColumn("RequiredTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRequiredTypeId);
                this.columnUseChangeReason = new global::System.Data.DataColumn("UseChangeReason", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseChangeReason);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnVariableName = new global::System.Data.DataColumn("VariableName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableName);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableId.Unique = true;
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
            
            public string AnswerControlSuffix {
                get {
                    try {
                        return ((string)(this[this.tableVariable.AnswerControlSuffixColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AnswerControlSuffix\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.AnswerControlSuffixColumn] = value;
                }
            }
            
            public int AnswerWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariable.AnswerWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AnswerWidth\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.AnswerWidthColumn] = value;
                }
            }
            
            public string CssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariable.CssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CssClass\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.CssClassColumn] = value;
                }
            }
            
            public string DataEntryPrompt {
                get {
                    try {
                        return ((string)(this[this.tableVariable.DataEntryPromptColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataEntryPrompt\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.DataEntryPromptColumn] = value;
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
            
            public string DefaultValue {
                get {
                    try {
                        return ((string)(this[this.tableVariable.DefaultValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultValue\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.DefaultValueColumn] = value;
                }
            }
            
            public int DisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tableVariable.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.DisplayOrderColumn] = value;
                }
            }
            
            public bool DisplayRequiredFieldIndicator {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.DisplayRequiredFieldIndicatorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayRequiredFieldIndicator\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.DisplayRequiredFieldIndicatorColumn] = value;
                }
            }
            
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableVariable.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.ExpressionColumn] = value;
                }
            }
            
            public string ExtraLargeCssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariable.ExtraLargeCssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExtraLargeCssClass\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.ExtraLargeCssClassColumn] = value;
                }
            }
            
            public int FieldSize {
                get {
                    try {
                        return ((int)(this[this.tableVariable.FieldSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FieldSize\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.FieldSizeColumn] = value;
                }
            }
            
            public string Help {
                get {
                    try {
                        return ((string)(this[this.tableVariable.HelpColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Help\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.HelpColumn] = value;
                }
            }
            
            public string Hint {
                get {
                    try {
                        return ((string)(this[this.tableVariable.HintColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Hint\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.HintColumn] = value;
                }
            }
            
            public bool IncludeInMatrix {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IncludeInMatrixColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeInMatrix\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IncludeInMatrixColumn] = value;
                }
            }
            
            public bool IncludeMissingValuesForExpression {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IncludeMissingValuesForExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeMissingValuesForExpression\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IncludeMissingValuesForExpressionColumn] = value;
                }
            }
            
            public int IndentLevel {
                get {
                    try {
                        return ((int)(this[this.tableVariable.IndentLevelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IndentLevel\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IndentLevelColumn] = value;
                }
            }
            
            public string InputMask {
                get {
                    try {
                        return ((string)(this[this.tableVariable.InputMaskColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'InputMask\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.InputMaskColumn] = value;
                }
            }
            
            public string Instructions {
                get {
                    try {
                        return ((string)(this[this.tableVariable.InstructionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Instructions\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.InstructionsColumn] = value;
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
            
            public bool IsDeathDate {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IsDeathDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsDeathDate\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IsDeathDateColumn] = value;
                }
            }
            
            public bool IsDiscontinuationDate {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.IsDiscontinuationDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsDiscontinuationDate\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.IsDiscontinuationDateColumn] = value;
                }
            }
            
            public string LargeCssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariable.LargeCssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LargeCssClass\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.LargeCssClassColumn] = value;
                }
            }
            
            public string LayoutTemplate {
                get {
                    try {
                        return ((string)(this[this.tableVariable.LayoutTemplateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplate\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.LayoutTemplateColumn] = value;
                }
            }
            
            public int LeftColumnWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariable.LeftColumnWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LeftColumnWidth\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.LeftColumnWidthColumn] = value;
                }
            }
            
            public string MaxValue {
                get {
                    try {
                        return ((string)(this[this.tableVariable.MaxValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxValue\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.MaxValueColumn] = value;
                }
            }
            
            public string MediumCssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariable.MediumCssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MediumCssClass\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.MediumCssClassColumn] = value;
                }
            }
            
            public string MinValue {
                get {
                    try {
                        return ((string)(this[this.tableVariable.MinValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MinValue\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.MinValueColumn] = value;
                }
            }
            
            public int NumberOfTextLines {
                get {
                    try {
                        return ((int)(this[this.tableVariable.NumberOfTextLinesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumberOfTextLines\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.NumberOfTextLinesColumn] = value;
                }
            }
            
            public string PlaceholderText {
                get {
                    try {
                        return ((string)(this[this.tableVariable.PlaceholderTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PlaceholderText\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.PlaceholderTextColumn] = value;
                }
            }
            
            public int PromptWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariable.PromptWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PromptWidth\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.PromptWidthColumn] = value;
                }
            }
            
            public int RightColumnWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariable.RightColumnWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RightColumnWidth\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.RightColumnWidthColumn] = value;
                }
            }
            
            public string SmallCssClass {
                get {
                    try {
                        return ((string)(this[this.tableVariable.SmallCssClassColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SmallCssClass\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.SmallCssClassColumn] = value;
                }
            }
            
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariable.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.UserDefinedFunctionsColumn] = value;
                }
            }
            
            public int LayoutTemplateTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariable.LayoutTemplateTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateTypeId\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.LayoutTemplateTypeIdColumn] = value;
                }
            }
            
            public bool MatrixFormat {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.MatrixFormatColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MatrixFormat\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.MatrixFormatColumn] = value;
                }
            }
            
            public bool Multiline {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.MultilineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Multiline\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.MultilineColumn] = value;
                }
            }
            
            public bool NotNumbered {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.NotNumberedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NotNumbered\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.NotNumberedColumn] = value;
                }
            }
            
            public bool PageBreakAfter {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.PageBreakAfterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PageBreakAfter\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.PageBreakAfterColumn] = value;
                }
            }
            
            public bool PageBreakBefore {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.PageBreakBeforeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PageBreakBefore\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.PageBreakBeforeColumn] = value;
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
            
            public bool UseChangeReason {
                get {
                    try {
                        return ((bool)(this[this.tableVariable.UseChangeReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UseChangeReason\' in table \'Variable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariable.UseChangeReasonColumn] = value;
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
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableVariable.VariableIdColumn]));
                }
                set {
                    this[this.tableVariable.VariableIdColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariable.VariableIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableIdentity\' in table \'Variable\' is DBNull.", e);
                    }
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
            
            public bool IsAnswerControlSuffixNull() {
                return this.IsNull(this.tableVariable.AnswerControlSuffixColumn);
            }
            
            public bool IsAnswerWidthNull() {
                return this.IsNull(this.tableVariable.AnswerWidthColumn);
            }
            
            public bool IsCssClassNull() {
                return this.IsNull(this.tableVariable.CssClassColumn);
            }
            
            public bool IsDataEntryPromptNull() {
                return this.IsNull(this.tableVariable.DataEntryPromptColumn);
            }
            
            public bool IsDefaultValueNull() {
                return this.IsNull(this.tableVariable.DefaultValueColumn);
            }
            
            public bool IsExpressionNull() {
                return this.IsNull(this.tableVariable.ExpressionColumn);
            }
            
            public bool IsExtraLargeCssClassNull() {
                return this.IsNull(this.tableVariable.ExtraLargeCssClassColumn);
            }
            
            public bool IsFieldSizeNull() {
                return this.IsNull(this.tableVariable.FieldSizeColumn);
            }
            
            public bool IsHelpNull() {
                return this.IsNull(this.tableVariable.HelpColumn);
            }
            
            public bool IsHintNull() {
                return this.IsNull(this.tableVariable.HintColumn);
            }
            
            public bool IsIndentLevelNull() {
                return this.IsNull(this.tableVariable.IndentLevelColumn);
            }
            
            public bool IsInputMaskNull() {
                return this.IsNull(this.tableVariable.InputMaskColumn);
            }
            
            public bool IsInstructionsNull() {
                return this.IsNull(this.tableVariable.InstructionsColumn);
            }
            
            public bool IsIsActiveNull() {
                return this.IsNull(this.tableVariable.IsActiveColumn);
            }
            
            public bool IsLargeCssClassNull() {
                return this.IsNull(this.tableVariable.LargeCssClassColumn);
            }
            
            public bool IsLayoutTemplateNull() {
                return this.IsNull(this.tableVariable.LayoutTemplateColumn);
            }
            
            public bool IsLeftColumnWidthNull() {
                return this.IsNull(this.tableVariable.LeftColumnWidthColumn);
            }
            
            public bool IsMaxValueNull() {
                return this.IsNull(this.tableVariable.MaxValueColumn);
            }
            
            public bool IsMediumCssClassNull() {
                return this.IsNull(this.tableVariable.MediumCssClassColumn);
            }
            
            public bool IsMinValueNull() {
                return this.IsNull(this.tableVariable.MinValueColumn);
            }
            
            public bool IsNumberOfTextLinesNull() {
                return this.IsNull(this.tableVariable.NumberOfTextLinesColumn);
            }
            
            public bool IsPlaceholderTextNull() {
                return this.IsNull(this.tableVariable.PlaceholderTextColumn);
            }
            
            public bool IsPromptWidthNull() {
                return this.IsNull(this.tableVariable.PromptWidthColumn);
            }
            
            public bool IsRightColumnWidthNull() {
                return this.IsNull(this.tableVariable.RightColumnWidthColumn);
            }
            
            public bool IsSmallCssClassNull() {
                return this.IsNull(this.tableVariable.SmallCssClassColumn);
            }
            
            public bool IsUserDefinedFunctionsNull() {
                return this.IsNull(this.tableVariable.UserDefinedFunctionsColumn);
            }
        }
        
        public partial class VariableExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnAliasVariableGroupId;
            
            private global::System.Data.DataColumn columnAliasVariableId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            public VariableExpressionAliasDataTable() {
                this.TableName = "VariableExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AliasVariableGroupIdColumn {
                get {
                    return this.columnAliasVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn AliasVariableIdColumn {
                get {
                    return this.columnAliasVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableAliasColumn {
                get {
                    return this.columnVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            private void InitClass() {
                this.columnAliasVariableGroupId = new global::System.Data.DataColumn("AliasVariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasVariableGroupId);
                this.columnAliasVariableId = new global::System.Data.DataColumn("AliasVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasVariableId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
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
            
            public int AliasVariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.AliasVariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasVariableGroupId\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.AliasVariableGroupIdColumn] = value;
                }
            }
            
            public int AliasVariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.AliasVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasVariableId\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.AliasVariableIdColumn] = value;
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
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariableExpressionAlias.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'VariableExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableExpressionAlias.VariableTypeIdColumn] = value;
                }
            }
        }
        
        public partial class VariableGroupDataTable : global::System.Data.TypedTableBase<VariableGroupRow> {
            
            private global::System.Data.DataColumn columnAllowSubjectsToEnterData;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnCssClass;
            
            private global::System.Data.DataColumn columnDefaultAnswerWidth;
            
            private global::System.Data.DataColumn columnDefaultLeftColumnWidth;
            
            private global::System.Data.DataColumn columnDefaultPromptWidth;
            
            private global::System.Data.DataColumn columnDefaultRightColumnWidth;
            
            private global::System.Data.DataColumn columnDisplayRequiredFieldIndicators;
            
            private global::System.Data.DataColumn columnDisplayVariableNumbers;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnExpressionHasAssignments;
            
            private global::System.Data.DataColumn columnHasPageBreakBefore;
            
            private global::System.Data.DataColumn columnLayout;
            
            private global::System.Data.DataColumn columnLayoutTemplateFooter;
            
            private global::System.Data.DataColumn columnLayoutTemplateHeader;
            
            private global::System.Data.DataColumn columnLayoutTemplate;
            
            private global::System.Data.DataColumn columnLayoutTemplateOverrideFooter;
            
            private global::System.Data.DataColumn columnLayoutTemplateOverrideHeader;
            
            private global::System.Data.DataColumn columnIsNameDisplayed;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnLayoutTemplateTypeId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnVariableGroupName;
            
            public VariableGroupDataTable() {
                this.TableName = "VariableGroup";
                this.InitClass();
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
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
                }
            }
            
            public global::System.Data.DataColumn ExpressionHasAssignmentsColumn {
                get {
                    return this.columnExpressionHasAssignments;
                }
            }
            
            public global::System.Data.DataColumn HasPageBreakBeforeColumn {
                get {
                    return this.columnHasPageBreakBefore;
                }
            }
            
            public global::System.Data.DataColumn LayoutColumn {
                get {
                    return this.columnLayout;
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
            
            public global::System.Data.DataColumn LayoutTemplateColumn {
                get {
                    return this.columnLayoutTemplate;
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
            
            public global::System.Data.DataColumn IsNameDisplayedColumn {
                get {
                    return this.columnIsNameDisplayed;
                }
            }
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn LayoutTemplateTypeIdColumn {
                get {
                    return this.columnLayoutTemplateTypeId;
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
            
            public void AddVariableGroupRow(VariableGroupRow row) {
                this.Rows.Add(row);
            }
            
            public VariableGroupRow FindByVariableGroupId(int VariableGroupId) {
                return ((VariableGroupRow)(this.Rows.Find(new object[] {
                            VariableGroupId})));
            }
            
            private void InitClass() {
                this.columnAllowSubjectsToEnterData = new global::System.Data.DataColumn("AllowSubjectsToEnterData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowSubjectsToEnterData);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnCssClass = new global::System.Data.DataColumn("CssClass", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCssClass);
                this.columnDefaultAnswerWidth = new global::System.Data.DataColumn("DefaultAnswerWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultAnswerWidth);
                this.columnDefaultLeftColumnWidth = new global::System.Data.DataColumn("DefaultLeftColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultLeftColumnWidth);
                this.columnDefaultPromptWidth = new global::System.Data.DataColumn("DefaultPromptWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultPromptWidth);
                this.columnDefaultRightColumnWidth = new global::System.Data.DataColumn("DefaultRightColumnWidth", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultRightColumnWidth);
                this.columnDisplayRequiredFieldIndicators = new global::System.Data.DataColumn("DisplayRequiredFieldIndicators", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayRequiredFieldIndicators);
                this.columnDisplayVariableNumbers = new global::System.Data.DataColumn("DisplayVariableNumbers", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayVariableNumbers);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnExpressionHasAssignments = new global::System.Data.DataColumn("ExpressionHasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpressionHasAssignments);
                this.columnHasPageBreakBefore = new global::System.Data.DataColumn("HasPageBreakBefore", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasPageBreakBefore);
                this.columnLayout = new global::System.Data.DataColumn("Layout", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayout);
                this.columnLayoutTemplateFooter = new global::System.Data.DataColumn("LayoutTemplateFooter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateFooter);
                this.columnLayoutTemplateHeader = new global::System.Data.DataColumn("LayoutTemplateHeader", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateHeader);
                this.columnLayoutTemplate = new global::System.Data.DataColumn("LayoutTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplate);
                this.columnLayoutTemplateOverrideFooter = new global::System.Data.DataColumn("LayoutTemplateOverrideFooter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateOverrideFooter);
                this.columnLayoutTemplateOverrideHeader = new global::System.Data.DataColumn("LayoutTemplateOverrideHeader", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateOverrideHeader);
                this.columnIsNameDisplayed = new global::System.Data.DataColumn("IsNameDisplayed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsNameDisplayed);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnLayoutTemplateTypeId = new global::System.Data.DataColumn("LayoutTemplateTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLayoutTemplateTypeId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnVariableGroupName = new global::System.Data.DataColumn("VariableGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableGroupKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableGroupId}, true));
                this.columnVariableGroupId.AllowDBNull = false;
                this.columnVariableGroupId.Unique = true;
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
            
            public int DefaultLeftColumnWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.DefaultLeftColumnWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultLeftColumnWidth\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DefaultLeftColumnWidthColumn] = value;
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
            
            public int DefaultRightColumnWidth {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.DefaultRightColumnWidthColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultRightColumnWidth\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.DefaultRightColumnWidthColumn] = value;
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
            
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.ExpressionColumn] = value;
                }
            }
            
            public bool ExpressionHasAssignments {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroup.ExpressionHasAssignmentsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExpressionHasAssignments\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.ExpressionHasAssignmentsColumn] = value;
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
            
            public string Layout {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Layout\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutColumn] = value;
                }
            }
            
            public string LayoutTemplateFooter {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateFooterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateFooter\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateFooterColumn] = value;
                }
            }
            
            public string LayoutTemplateHeader {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateHeaderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateHeader\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateHeaderColumn] = value;
                }
            }
            
            public string LayoutTemplate {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplate\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateColumn] = value;
                }
            }
            
            public string LayoutTemplateOverrideFooter {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateOverrideFooterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateOverrideFooter\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateOverrideFooterColumn] = value;
                }
            }
            
            public string LayoutTemplateOverrideHeader {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.LayoutTemplateOverrideHeaderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LayoutTemplateOverrideHeader\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.LayoutTemplateOverrideHeaderColumn] = value;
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
            
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroup.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'VariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroup.UserDefinedFunctionsColumn] = value;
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
            
            public int VariableGroupId {
                get {
                    return ((int)(this[this.tableVariableGroup.VariableGroupIdColumn]));
                }
                set {
                    this[this.tableVariableGroup.VariableGroupIdColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroup.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'VariableGroup\' is DBNull.", e);
                    }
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
            
            public bool IsCssClassNull() {
                return this.IsNull(this.tableVariableGroup.CssClassColumn);
            }
            
            public bool IsDefaultLeftColumnWidthNull() {
                return this.IsNull(this.tableVariableGroup.DefaultLeftColumnWidthColumn);
            }
            
            public bool IsDefaultRightColumnWidthNull() {
                return this.IsNull(this.tableVariableGroup.DefaultRightColumnWidthColumn);
            }
            
            public bool IsExpressionNull() {
                return this.IsNull(this.tableVariableGroup.ExpressionColumn);
            }
            
            public bool IsExpressionHasAssignmentsNull() {
                return this.IsNull(this.tableVariableGroup.ExpressionHasAssignmentsColumn);
            }
            
            public bool IsLayoutNull() {
                return this.IsNull(this.tableVariableGroup.LayoutColumn);
            }
            
            public bool IsLayoutTemplateFooterNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateFooterColumn);
            }
            
            public bool IsLayoutTemplateHeaderNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateHeaderColumn);
            }
            
            public bool IsLayoutTemplateNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateColumn);
            }
            
            public bool IsLayoutTemplateOverrideFooterNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateOverrideFooterColumn);
            }
            
            public bool IsLayoutTemplateOverrideHeaderNull() {
                return this.IsNull(this.tableVariableGroup.LayoutTemplateOverrideHeaderColumn);
            }
            
            public bool IsUserDefinedFunctionsNull() {
                return this.IsNull(this.tableVariableGroup.UserDefinedFunctionsColumn);
            }
        }
        
        public partial class VariableGroupExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableGroupExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnAliasVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            public VariableGroupExpressionAliasDataTable() {
                this.TableName = "VariableGroupExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AliasVariableGroupIdColumn {
                get {
                    return this.columnAliasVariableGroupId;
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
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public VariableGroupExpressionAliasRow FindByVariableGroupIdVariableId(int VariableGroupId, int VariableId) {
                return ((VariableGroupExpressionAliasRow)(this.Rows.Find(new object[] {
                            VariableGroupId, VariableId})));
            }
            
            private void InitClass() {
                this.columnAliasVariableGroupId = new global::System.Data.DataColumn("AliasVariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasVariableGroupId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableGroupExpressionAliasKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableGroupId, this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableGroupId.AllowDBNull = false;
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
            
            public int AliasVariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpressionAlias.AliasVariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasVariableGroupId\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.AliasVariableGroupIdColumn] = value;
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
                    return ((int)(this[this.tableVariableGroupExpressionAlias.VariableIdColumn]));
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupExpressionAlias.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'VariableGroupExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableTypeIdColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    return ((int)(this[this.tableVariableGroupExpressionAlias.VariableGroupIdColumn]));
                }
                set {
                    this[this.tableVariableGroupExpressionAlias.VariableGroupIdColumn] = value;
                }
            }
        }
        
        public partial class VariableGroupSetExpressionDataTable : global::System.Data.TypedTableBase<VariableGroupSetExpressionRow> {
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnHasAssignments;
            
            private global::System.Data.DataColumn columnNeedToRecreate;
            
            public VariableGroupSetExpressionDataTable() {
                this.TableName = "VariableGroupSetExpression";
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
            
            public global::System.Data.DataColumn HasAssignmentsColumn {
                get {
                    return this.columnHasAssignments;
                }
            }
            
            public global::System.Data.DataColumn NeedToRecreateColumn {
                get {
                    return this.columnNeedToRecreate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public VariableGroupSetExpressionRow this[int index] {
                get {
                    return ((VariableGroupSetExpressionRow)(this.Rows[index]));
                }
            }
            
            private void InitClass() {
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnHasAssignments = new global::System.Data.DataColumn("HasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasAssignments);
                this.columnNeedToRecreate = new global::System.Data.DataColumn("NeedToRecreate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNeedToRecreate);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupSetExpressionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupSetExpressionRow);
            }
        }
        
        public partial class VariableGroupSetExpressionRow : global::System.Data.DataRow {
            
            private VariableGroupSetExpressionDataTable tableVariableGroupSetExpression;
            
            internal VariableGroupSetExpressionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupSetExpression = ((VariableGroupSetExpressionDataTable)(this.Table));
            }
            
            public bool NeedToRecreate {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupSetExpression.NeedToRecreateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NeedToRecreate\' in table \'VariableGroupSetExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpression.NeedToRecreateColumn] = value;
                }
            }
        }
        
        public partial class VariableGroupSetExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableGroupSetExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnAliasVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            public VariableGroupSetExpressionAliasDataTable() {
                this.TableName = "VariableGroupSetExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AliasVariableGroupIdColumn {
                get {
                    return this.columnAliasVariableGroupId;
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
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public void AddVariableGroupSetExpressionAliasRow(VariableGroupSetExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAliasVariableGroupId = new global::System.Data.DataColumn("AliasVariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasVariableGroupId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
            }
            
            public VariableGroupSetExpressionAliasRow NewVariableGroupSetExpressionAliasRow() {
                return ((VariableGroupSetExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupSetExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupSetExpressionAliasRow);
            }
        }
        
        public partial class VariableGroupSetExpressionAliasRow : global::System.Data.DataRow {
            
            private VariableGroupSetExpressionAliasDataTable tableVariableGroupSetExpressionAlias;
            
            internal VariableGroupSetExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupSetExpressionAlias = ((VariableGroupSetExpressionAliasDataTable)(this.Table));
            }
            
            public int AliasVariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.AliasVariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasVariableGroupId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.AliasVariableGroupIdColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupSetExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.VariableTypeIdColumn] = value;
                }
            }
        }
        
        public partial class VariableGroupStatusDataTable : global::System.Data.TypedTableBase<VariableGroupStatusRow> {
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnIsSigned;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableGroupIdentity;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableGroupStatusDataTable() {
                this.TableName = "VariableGroupStatus";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
                }
            }
            
            public global::System.Data.DataColumn IsSignedColumn {
                get {
                    return this.columnIsSigned;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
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
            
            public void AddVariableGroupStatusRow(VariableGroupStatusRow row) {
                this.Rows.Add(row);
            }
            
            public VariableGroupStatusRow FindByVariableGroupId(int VariableGroupId) {
                return ((VariableGroupStatusRow)(this.Rows.Find(new object[] {
                            VariableGroupId})));
            }
            
            private void InitClass() {
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnIsSigned = new global::System.Data.DataColumn("IsSigned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSigned);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableGroupIdentity = new global::System.Data.DataColumn("VariableGroupIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupIdentity);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableGroupStatusKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableGroupId}, true));
                this.columnVariableGroupId.AllowDBNull = false;
                this.columnVariableGroupId.Unique = true;
            }
            
            public VariableGroupStatusRow NewVariableGroupStatusRow() {
                return ((VariableGroupStatusRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupStatusRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupStatusRow);
            }
        }
        
        public partial class VariableGroupStatusRow : global::System.Data.DataRow {
            
            private VariableGroupStatusDataTable tableVariableGroupStatus;
            
            internal VariableGroupStatusRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupStatus = ((VariableGroupStatusDataTable)(this.Table));
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.CategoryIdColumn] = value;
                }
            }
            
            public int DataCompletionStatusId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.DataCompletionStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataCompletionStatusId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.DataCompletionStatusIdColumn] = value;
                }
            }
            
            public int EncounterId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.EncounterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.EncounterIdColumn] = value;
                }
            }
            
            public bool IsSigned {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupStatus.IsSignedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsSigned\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.IsSignedColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.ProjectIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.SubjectIdColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    return ((int)(this[this.tableVariableGroupStatus.VariableGroupIdColumn]));
                }
                set {
                    this[this.tableVariableGroupStatus.VariableGroupIdColumn] = value;
                }
            }
            
            public int VariableGroupIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupStatus.VariableGroupIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupIdentity\' in table \'VariableGroupStatus\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupStatus.VariableGroupIdentityColumn] = value;
                }
            }
            
            public bool IsDataCompletionStatusIdNull() {
                return this.IsNull(this.tableVariableGroupStatus.DataCompletionStatusIdColumn);
            }
            
            public bool IsIsSignedNull() {
                return this.IsNull(this.tableVariableGroupStatus.IsSignedColumn);
            }
        }
        
        public partial class VariableMissingValueDataTable : global::System.Data.TypedTableBase<VariableMissingValueRow> {
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnMissingValueBegin;
            
            private global::System.Data.DataColumn columnMissingValueEnd;
            
            private global::System.Data.DataColumn columnVariableId;
            
            public VariableMissingValueDataTable() {
                this.TableName = "VariableMissingValue";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn MissingValueBeginColumn {
                get {
                    return this.columnMissingValueBegin;
                }
            }
            
            public global::System.Data.DataColumn MissingValueEndColumn {
                get {
                    return this.columnMissingValueEnd;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            private void InitClass() {
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnMissingValueBegin = new global::System.Data.DataColumn("MissingValueBegin", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueBegin);
                this.columnMissingValueEnd = new global::System.Data.DataColumn("MissingValueEnd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueEnd);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableMissingValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableMissingValueRow);
            }
        }
        
        public partial class VariableMissingValueRow : global::System.Data.DataRow {
            
            private VariableMissingValueDataTable tableVariableMissingValue;
            
            internal VariableMissingValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableMissingValue = ((VariableMissingValueDataTable)(this.Table));
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableVariableMissingValue.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.DisplayNameColumn] = value;
                }
            }
            
            public double MissingValueBegin {
                get {
                    try {
                        return ((double)(this[this.tableVariableMissingValue.MissingValueBeginColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MissingValueBegin\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.MissingValueBeginColumn] = value;
                }
            }
            
            public double MissingValueEnd {
                get {
                    try {
                        return ((double)(this[this.tableVariableMissingValue.MissingValueEndColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MissingValueEnd\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.MissingValueEndColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableMissingValue.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.VariableIdColumn] = value;
                }
            }
        }
        
        public partial class VariablePickListElementDataTable : global::System.Data.TypedTableBase<VariablePickListElementRow> {
            
            private global::System.Data.DataColumn columnDataEntryOverride;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnIsMissingValue;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariablePickListElementValue;
            
            public VariablePickListElementDataTable() {
                this.TableName = "VariablePickListElement";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn DataEntryOverrideColumn {
                get {
                    return this.columnDataEntryOverride;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn IsMissingValueColumn {
                get {
                    return this.columnIsMissingValue;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementValueColumn {
                get {
                    return this.columnVariablePickListElementValue;
                }
            }
            
            public VariablePickListElementRow FindByVariableIdVariablePickListElementValue(int VariableId, double VariablePickListElementValue) {
                return ((VariablePickListElementRow)(this.Rows.Find(new object[] {
                            VariableId, VariablePickListElementValue})));
            }
            
            private void InitClass() {
                this.columnDataEntryOverride = new global::System.Data.DataColumn("DataEntryOverride", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryOverride);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnIsMissingValue = new global::System.Data.DataColumn("IsMissingValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMissingValue);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariablePickListElementValue = new global::System.Data.DataColumn("VariablePickListElementValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementValue);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariablePickListElementKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId, this.columnVariablePickListElementValue}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariablePickListElementValue.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariablePickListElementRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariablePickListElementRow);
            }
            
            public VariablePickListElementRow FindByVariableIdVariablePickListElementValue(int VariableId, decimal VariablePickListElementValue) {
                return this.FindByVariableIdVariablePickListElementValue(VariableId, ((double)(VariablePickListElementValue)));
            }
        }
        
        public partial class VariablePickListElementRow : global::System.Data.DataRow {
            
            private VariablePickListElementDataTable tableVariablePickListElement;
            
            internal VariablePickListElementRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariablePickListElement = ((VariablePickListElementDataTable)(this.Table));
            }
            
            public string DataEntryOverride {
                get {
                    try {
                        return ((string)(this[this.tableVariablePickListElement.DataEntryOverrideColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataEntryOverride\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.DataEntryOverrideColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableVariablePickListElement.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.DisplayNameColumn] = value;
                }
            }
            
            public int DisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.DisplayOrderColumn] = value;
                }
            }
            
            public bool IsMissingValue {
                get {
                    try {
                        return ((bool)(this[this.tableVariablePickListElement.IsMissingValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMissingValue\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.IsMissingValueColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableVariablePickListElement.VariableIdColumn]));
                }
                set {
                    this[this.tableVariablePickListElement.VariableIdColumn] = value;
                }
            }
            
            public double VariablePickListElementValue {
                get {
                    return ((double)(this[this.tableVariablePickListElement.VariablePickListElementValueColumn]));
                }
                set {
                    this[this.tableVariablePickListElement.VariablePickListElementValueColumn] = value;
                }
            }
            
            public bool IsDataEntryOverrideNull() {
                return this.IsNull(this.tableVariablePickListElement.DataEntryOverrideColumn);
            }
        }
        
        public partial class VariableValueDataTable : global::System.Data.TypedTableBase<VariableValueRow> {
            
            private global::System.Data.DataColumn columnMemo;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableValue;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnChangeReason;
            
            private global::System.Data.DataColumn columnDocumentId;
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnNewPickListValue;
            
            private global::System.Data.DataColumn columnOldPickListValue;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            public VariableValueDataTable() {
                this.TableName = "VariableValue";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn MemoColumn {
                get {
                    return this.columnMemo;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableValueColumn {
                get {
                    return this.columnVariableValue;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn ChangeReasonColumn {
                get {
                    return this.columnChangeReason;
                }
            }
            
            public global::System.Data.DataColumn DocumentIdColumn {
                get {
                    return this.columnDocumentId;
                }
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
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
            
            public global::System.Data.DataColumn NewPickListValueColumn {
                get {
                    return this.columnNewPickListValue;
                }
            }
            
            public global::System.Data.DataColumn OldPickListValueColumn {
                get {
                    return this.columnOldPickListValue;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public void AddVariableValueRow(VariableValueRow row) {
                this.Rows.Add(row);
            }
            
            public VariableValueRow FindByVariableId(int VariableId) {
                return ((VariableValueRow)(this.Rows.Find(new object[] {
                            VariableId})));
            }
            
            private void InitClass() {
                this.columnMemo = new global::System.Data.DataColumn("Memo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMemo);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableValue = new global::System.Data.DataColumn("VariableValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableValue);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnChangeReason = new global::System.Data.DataColumn("ChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeReason);
                this.columnDocumentId = new global::System.Data.DataColumn("DocumentId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDocumentId);
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnNewPickListValue = new global::System.Data.DataColumn("NewPickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewPickListValue);
                this.columnOldPickListValue = new global::System.Data.DataColumn("OldPickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOldPickListValue);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableValueKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableId.Unique = true;
            }
            
            public VariableValueRow NewVariableValueRow() {
                return ((VariableValueRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableValueRow);
            }
        }
        
        public partial class VariableValueRow : global::System.Data.DataRow {
            
            private VariableValueDataTable tableVariableValue;
            
            internal VariableValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableValue = ((VariableValueDataTable)(this.Table));
            }
            
            public string Memo {
                get {
                    try {
                        return ((string)(this[this.tableVariableValue.MemoColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Memo\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.MemoColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableVariableValue.VariableIdColumn]));
                }
                set {
                    this[this.tableVariableValue.VariableIdColumn] = value;
                }
            }
            
            public string VariableValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableValue.VariableValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableValue\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.VariableValueColumn] = value;
                }
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.CategoryIdColumn] = value;
                }
            }
            
            public string ChangeReason {
                get {
                    try {
                        return ((string)(this[this.tableVariableValue.ChangeReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ChangeReason\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.ChangeReasonColumn] = value;
                }
            }
            
            public int DocumentId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.DocumentIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DocumentId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.DocumentIdColumn] = value;
                }
            }
            
            public int EncounterId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.EncounterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.EncounterIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableVariableValue.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string NewPickListValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableValue.NewPickListValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewPickListValue\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.NewPickListValueColumn] = value;
                }
            }
            
            public string OldPickListValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableValue.OldPickListValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OldPickListValue\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.OldPickListValueColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.ProjectIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableValue.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'VariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableValue.SubjectIdColumn] = value;
                }
            }
            
            public bool IsMemoNull() {
                return this.IsNull(this.tableVariableValue.MemoColumn);
            }
            
            public bool IsVariableValueNull() {
                return this.IsNull(this.tableVariableValue.VariableValueColumn);
            }
            
            public bool IsDocumentIdNull() {
                return this.IsNull(this.tableVariableValue.DocumentIdColumn);
            }
            
            public bool IsEncounterIdNull() {
                return this.IsNull(this.tableVariableValue.EncounterIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
