#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class DataSetDataSet : global::System.Data.DataSet {
        
        private DataSetDataTable tableDataSet;
        
        private DataSetOutputVariableDataTable tableDataSetOutputVariable;
        
        private DataSetInputVariableDataTable tableDataSetInputVariable;
        
        private DataSetIntervalDataTable tableDataSetInterval;
        
        private RecodedVariableValueDataTable tableRecodedVariableValue;
        
        private RecodedVariableValueElementDataTable tableRecodedVariableValueElement;
        
        public DataSetDataSet() {
            this.InitClass();
        }
        
        public DataSetDataTable DataSet {
            get {
                return this.tableDataSet;
            }
        }
        
        public DataSetOutputVariableDataTable DataSetOutputVariable {
            get {
                return this.tableDataSetOutputVariable;
            }
        }
        
        public DataSetInputVariableDataTable DataSetInputVariable {
            get {
                return this.tableDataSetInputVariable;
            }
        }
        
        public DataSetIntervalDataTable DataSetInterval {
            get {
                return this.tableDataSetInterval;
            }
        }
        
        public RecodedVariableValueDataTable RecodedVariableValue {
            get {
                return this.tableRecodedVariableValue;
            }
        }
        
        public RecodedVariableValueElementDataTable RecodedVariableValueElement {
            get {
                return this.tableRecodedVariableValueElement;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            DataSetDataSet cln = ((DataSetDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableDataSet = ((DataSetDataTable)(base.Tables["DataSet"]));
            if ((this.tableDataSet != null)) {
                this.tableDataSet.InitVars();
            }
            this.tableDataSetOutputVariable = ((DataSetOutputVariableDataTable)(base.Tables["DataSetOutputVariable"]));
            if ((this.tableDataSetOutputVariable != null)) {
                this.tableDataSetOutputVariable.InitVars();
            }
            this.tableDataSetInputVariable = ((DataSetInputVariableDataTable)(base.Tables["DataSetInputVariable"]));
            if ((this.tableDataSetInputVariable != null)) {
                this.tableDataSetInputVariable.InitVars();
            }
            this.tableDataSetInterval = ((DataSetIntervalDataTable)(base.Tables["DataSetInterval"]));
            if ((this.tableDataSetInterval != null)) {
                this.tableDataSetInterval.InitVars();
            }
            this.tableRecodedVariableValue = ((RecodedVariableValueDataTable)(base.Tables["RecodedVariableValue"]));
            if ((this.tableRecodedVariableValue != null)) {
                this.tableRecodedVariableValue.InitVars();
            }
            this.tableRecodedVariableValueElement = ((RecodedVariableValueElementDataTable)(base.Tables["RecodedVariableValueElement"]));
            if ((this.tableRecodedVariableValueElement != null)) {
                this.tableRecodedVariableValueElement.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "DataSetDataSet";
            this.tableDataSet = new DataSetDataTable();
            base.Tables.Add(this.tableDataSet);
            this.tableDataSetOutputVariable = new DataSetOutputVariableDataTable();
            base.Tables.Add(this.tableDataSetOutputVariable);
            this.tableDataSetInputVariable = new DataSetInputVariableDataTable();
            base.Tables.Add(this.tableDataSetInputVariable);
            this.tableDataSetInterval = new DataSetIntervalDataTable();
            base.Tables.Add(this.tableDataSetInterval);
            this.tableRecodedVariableValue = new RecodedVariableValueDataTable();
            base.Tables.Add(this.tableRecodedVariableValue);
            this.tableRecodedVariableValueElement = new RecodedVariableValueElementDataTable();
            base.Tables.Add(this.tableRecodedVariableValueElement);
        }
        
        public partial class DataSetDataTable : global::System.Data.TypedTableBase<DataSetRow> {
            
            private global::System.Data.DataColumn columnDataSetId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnFilterId;
            
            private global::System.Data.DataColumn columnOutputIntervalGroupId;
            
            private global::System.Data.DataColumn columnIntervalGroupName;
            
            private global::System.Data.DataColumn columnDataSetName;
            
            private global::System.Data.DataColumn columnFilterName;
            
            private global::System.Data.DataColumn columnIncludeOnlyEnrolledSubjects;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public DataSetDataTable() {
                this.TableName = "DataSet";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetIdColumn {
                get {
                    return this.columnDataSetId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn FilterIdColumn {
                get {
                    return this.columnFilterId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalGroupIdColumn {
                get {
                    return this.columnOutputIntervalGroupId;
                }
            }
            
            public global::System.Data.DataColumn IntervalGroupNameColumn {
                get {
                    return this.columnIntervalGroupName;
                }
            }
            
            public global::System.Data.DataColumn DataSetNameColumn {
                get {
                    return this.columnDataSetName;
                }
            }
            
            public global::System.Data.DataColumn FilterNameColumn {
                get {
                    return this.columnFilterName;
                }
            }
            
            public global::System.Data.DataColumn IncludeOnlyEnrolledSubjectsColumn {
                get {
                    return this.columnIncludeOnlyEnrolledSubjects;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public DataSetRow this[int index] {
                get {
                    return ((DataSetRow)(this.Rows[index]));
                }
            }
            
            public void AddDataSetRow(DataSetRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnDataSetId = base.Columns["DataSetId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnFilterId = base.Columns["FilterId"];
                this.columnOutputIntervalGroupId = base.Columns["OutputIntervalGroupId"];
                this.columnIntervalGroupName = base.Columns["IntervalGroupName"];
                this.columnDataSetName = base.Columns["DataSetName"];
                this.columnFilterName = base.Columns["FilterName"];
                this.columnIncludeOnlyEnrolledSubjects = base.Columns["IncludeOnlyEnrolledSubjects"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDataSetId = new global::System.Data.DataColumn("DataSetId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnFilterId = new global::System.Data.DataColumn("FilterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterId);
                this.columnOutputIntervalGroupId = new global::System.Data.DataColumn("OutputIntervalGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalGroupId);
                this.columnIntervalGroupName = new global::System.Data.DataColumn("IntervalGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalGroupName);
                this.columnDataSetName = new global::System.Data.DataColumn("DataSetName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetName);
                this.columnFilterName = new global::System.Data.DataColumn("FilterName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterName);
                this.columnIncludeOnlyEnrolledSubjects = new global::System.Data.DataColumn("IncludeOnlyEnrolledSubjects", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeOnlyEnrolledSubjects);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnDataSetId.AutoIncrement = true;
                this.columnDataSetId.AutoIncrementSeed = -1;
                this.columnDataSetId.AutoIncrementStep = -1;
            }
            
            public DataSetRow NewDataSetRow() {
                return ((DataSetRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetRow);
            }
        }
        
        public partial class DataSetOutputVariableDataTable : global::System.Data.TypedTableBase<DataSetOutputVariableRow> {
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnOriginalDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnDataSetId;
            
            private global::System.Data.DataColumn columnOutputVariableTypeId;
            
            private global::System.Data.DataColumn columnIncludeMissingValues;
            
            private global::System.Data.DataColumn columnApplyIntervalsMethodId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnDisplayOrderDecimal;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnScriptLanguageId;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public DataSetOutputVariableDataTable() {
                this.TableName = "DataSetOutputVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn OriginalDataSetOutputVariableIdColumn {
                get {
                    return this.columnOriginalDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn DataSetIdColumn {
                get {
                    return this.columnDataSetId;
                }
            }
            
            public global::System.Data.DataColumn OutputVariableTypeIdColumn {
                get {
                    return this.columnOutputVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn IncludeMissingValuesColumn {
                get {
                    return this.columnIncludeMissingValues;
                }
            }
            
            public global::System.Data.DataColumn ApplyIntervalsMethodIdColumn {
                get {
                    return this.columnApplyIntervalsMethodId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderDecimalColumn {
                get {
                    return this.columnDisplayOrderDecimal;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn ScriptLanguageIdColumn {
                get {
                    return this.columnScriptLanguageId;
                }
            }
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
                }
            }
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddDataSetOutputVariableRow(DataSetOutputVariableRow row) {
                this.Rows.Add(row);
            }
            
            public DataSetOutputVariableRow FindByDataSetOutputVariableId(int DataSetOutputVariableId) {
                return ((DataSetOutputVariableRow)(this.Rows.Find(new object[] {
                            DataSetOutputVariableId})));
            }
            
            internal void InitVars() {
                this.columnDataSetOutputVariableId = base.Columns["DataSetOutputVariableId"];
                this.columnOriginalDataSetOutputVariableId = base.Columns["OriginalDataSetOutputVariableId"];
                this.columnDataSetId = base.Columns["DataSetId"];
                this.columnOutputVariableTypeId = base.Columns["OutputVariableTypeId"];
                this.columnIncludeMissingValues = base.Columns["IncludeMissingValues"];
                this.columnApplyIntervalsMethodId = base.Columns["ApplyIntervalsMethodId"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnDisplayOrderDecimal = base.Columns["DisplayOrderDecimal"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDataExportName = base.Columns["DataExportName"];
                this.columnDescription = base.Columns["Description"];
                this.columnScriptLanguageId = base.Columns["ScriptLanguageId"];
                this.columnExpression = base.Columns["Expression"];
                this.columnUserDefinedFunctions = base.Columns["UserDefinedFunctions"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnOriginalDataSetOutputVariableId = new global::System.Data.DataColumn("OriginalDataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOriginalDataSetOutputVariableId);
                this.columnDataSetId = new global::System.Data.DataColumn("DataSetId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetId);
                this.columnOutputVariableTypeId = new global::System.Data.DataColumn("OutputVariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputVariableTypeId);
                this.columnIncludeMissingValues = new global::System.Data.DataColumn("IncludeMissingValues", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeMissingValues);
                this.columnApplyIntervalsMethodId = new global::System.Data.DataColumn("ApplyIntervalsMethodId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplyIntervalsMethodId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnDisplayOrderDecimal = new global::System.Data.DataColumn("DisplayOrderDecimal", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrderDecimal);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnScriptLanguageId = new global::System.Data.DataColumn("ScriptLanguageId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScriptLanguageId);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("DataSetOutputVariableKey1", new global::System.Data.DataColumn[] {
                                this.columnDataSetOutputVariableId}, true));
                this.columnDataSetOutputVariableId.AutoIncrement = true;
                this.columnDataSetOutputVariableId.AutoIncrementSeed = -1;
                this.columnDataSetOutputVariableId.AutoIncrementStep = -1;
                this.columnDataSetOutputVariableId.Unique = true;
            }
            
            public DataSetOutputVariableRow NewDataSetOutputVariableRow() {
                return ((DataSetOutputVariableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetOutputVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetOutputVariableRow);
            }
        }
        
        public partial class DataSetInputVariableDataTable : global::System.Data.TypedTableBase<DataSetInputVariableRow> {
            
            private global::System.Data.DataColumn columnDataSetInputVariableId;
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnDataSetId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnMedicationGroupId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnOutputIntervalId;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnDataSetVariableAlias;
            
            private global::System.Data.DataColumn columnIsInCalculation;
            
            private global::System.Data.DataColumn columnIsExportable;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public DataSetInputVariableDataTable() {
                this.TableName = "DataSetInputVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetInputVariableIdColumn {
                get {
                    return this.columnDataSetInputVariableId;
                }
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn DataSetIdColumn {
                get {
                    return this.columnDataSetId;
                }
            }
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
                }
            }
            
            public global::System.Data.DataColumn MedicationGroupIdColumn {
                get {
                    return this.columnMedicationGroupId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn SystemVariableIdColumn {
                get {
                    return this.columnSystemVariableId;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalIdColumn {
                get {
                    return this.columnOutputIntervalId;
                }
            }
            
            public global::System.Data.DataColumn IntervalNameColumn {
                get {
                    return this.columnIntervalName;
                }
            }
            
            public global::System.Data.DataColumn DataSetVariableAliasColumn {
                get {
                    return this.columnDataSetVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn IsInCalculationColumn {
                get {
                    return this.columnIsInCalculation;
                }
            }
            
            public global::System.Data.DataColumn IsExportableColumn {
                get {
                    return this.columnIsExportable;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddDataSetInputVariableRow(DataSetInputVariableRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnDataSetInputVariableId = base.Columns["DataSetInputVariableId"];
                this.columnDataSetOutputVariableId = base.Columns["DataSetOutputVariableId"];
                this.columnDataSetId = base.Columns["DataSetId"];
                this.columnVariableTypeId = base.Columns["VariableTypeId"];
                this.columnCategoryId = base.Columns["CategoryId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnMedicationId = base.Columns["MedicationId"];
                this.columnMedicationGroupId = base.Columns["MedicationGroupId"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnSystemVariableId = base.Columns["SystemVariableId"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDataExportName = base.Columns["DataExportName"];
                this.columnIntervalId = base.Columns["IntervalId"];
                this.columnOutputIntervalId = base.Columns["OutputIntervalId"];
                this.columnIntervalName = base.Columns["IntervalName"];
                this.columnDataSetVariableAlias = base.Columns["DataSetVariableAlias"];
                this.columnIsInCalculation = base.Columns["IsInCalculation"];
                this.columnIsExportable = base.Columns["IsExportable"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDataSetInputVariableId = new global::System.Data.DataColumn("DataSetInputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetInputVariableId);
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnDataSetId = new global::System.Data.DataColumn("DataSetId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnMedicationGroupId = new global::System.Data.DataColumn("MedicationGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationGroupId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnOutputIntervalId = new global::System.Data.DataColumn("OutputIntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalId);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnDataSetVariableAlias = new global::System.Data.DataColumn("DataSetVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetVariableAlias);
                this.columnIsInCalculation = new global::System.Data.DataColumn("IsInCalculation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsInCalculation);
                this.columnIsExportable = new global::System.Data.DataColumn("IsExportable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExportable);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("DataSetInputVariableKey1", new global::System.Data.DataColumn[] {
                                this.columnDataSetInputVariableId}, true));
                this.columnDataSetInputVariableId.AutoIncrement = true;
                this.columnDataSetInputVariableId.AutoIncrementSeed = -1;
                this.columnDataSetInputVariableId.AutoIncrementStep = -1;
                this.columnDataSetInputVariableId.Unique = true;
            }
            
            public DataSetInputVariableRow NewDataSetInputVariableRow() {
                return ((DataSetInputVariableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetInputVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetInputVariableRow);
            }
        }
        
        public partial class DataSetIntervalDataTable {
            
            private global::System.Data.DataColumn columnDataSetIntervalId;
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnDataSetId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnOutputIntervalId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            // The row-changing, row-deleting and row-deleted events, under the names the
            // OnRowChanging, OnRowDeleting and OnRowDeleted overrides raise them by.
            public event DataSetIntervalRowChangeEventHandler gt;
            
            public event DataSetIntervalRowChangeEventHandler gv;
            
            public event DataSetIntervalRowChangeEventHandler gw;
            
            public DataSetIntervalDataTable() {
                this.TableName = "DataSetInterval";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetIntervalIdColumn {
                get {
                    return this.columnDataSetIntervalId;
                }
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn DataSetIdColumn {
                get {
                    return this.columnDataSetId;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalIdColumn {
                get {
                    return this.columnOutputIntervalId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddDataSetIntervalRow(DataSetIntervalRow row) {
                this.Rows.Add(row);
            }
            
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            internal void InitVars() {
                this.columnDataSetIntervalId = base.Columns["DataSetIntervalId"];
                this.columnDataSetOutputVariableId = base.Columns["DataSetOutputVariableId"];
                this.columnDataSetId = base.Columns["DataSetId"];
                this.columnIntervalId = base.Columns["IntervalId"];
                this.columnOutputIntervalId = base.Columns["OutputIntervalId"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDataSetIntervalId = new global::System.Data.DataColumn("DataSetIntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetIntervalId);
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnDataSetId = new global::System.Data.DataColumn("DataSetId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnOutputIntervalId = new global::System.Data.DataColumn("OutputIntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnDataSetIntervalId.AutoIncrement = true;
                this.columnDataSetIntervalId.AutoIncrementSeed = -1;
                this.columnDataSetIntervalId.AutoIncrementStep = -1;
            }
            
            public DataSetIntervalRow NewDataSetIntervalRow() {
                return ((DataSetIntervalRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetIntervalRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetIntervalRow);
            }
        }
        
        public partial class RecodedVariableValueDataTable : global::System.Data.TypedTableBase<RecodedVariableValueRow> {
            
            private global::System.Data.DataColumn columnRecodedVariableValueId;
            
            private global::System.Data.DataColumn columnOriginalRecodedVariableValueId;
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnRecodedVariableValue;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnIsMissingValue;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public RecodedVariableValueDataTable() {
                this.TableName = "RecodedVariableValue";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn RecodedVariableValueIdColumn {
                get {
                    return this.columnRecodedVariableValueId;
                }
            }
            
            public global::System.Data.DataColumn OriginalRecodedVariableValueIdColumn {
                get {
                    return this.columnOriginalRecodedVariableValueId;
                }
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn RecodedVariableValueColumn {
                get {
                    return this.columnRecodedVariableValue;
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
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddRecodedVariableValueRow(RecodedVariableValueRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnRecodedVariableValueId = base.Columns["RecodedVariableValueId"];
                this.columnOriginalRecodedVariableValueId = base.Columns["OriginalRecodedVariableValueId"];
                this.columnDataSetOutputVariableId = base.Columns["DataSetOutputVariableId"];
                this.columnRecodedVariableValue = base.Columns["RecodedVariableValue"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnIsMissingValue = base.Columns["IsMissingValue"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnRecodedVariableValueId = new global::System.Data.DataColumn("RecodedVariableValueId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecodedVariableValueId);
                this.columnOriginalRecodedVariableValueId = new global::System.Data.DataColumn("OriginalRecodedVariableValueId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOriginalRecodedVariableValueId);
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnRecodedVariableValue = new global::System.Data.DataColumn("RecodedVariableValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecodedVariableValue);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnIsMissingValue = new global::System.Data.DataColumn("IsMissingValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMissingValue);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnRecodedVariableValueId.AutoIncrement = true;
                this.columnRecodedVariableValueId.AutoIncrementSeed = -1;
                this.columnRecodedVariableValueId.AutoIncrementStep = -1;
            }
            
            public RecodedVariableValueRow NewRecodedVariableValueRow() {
                return ((RecodedVariableValueRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecodedVariableValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(RecodedVariableValueRow);
            }
        }
        
        public partial class RecodedVariableValueElementDataTable : global::System.Data.TypedTableBase<RecodedVariableValueElementRow> {
            
            private global::System.Data.DataColumn columnRecodedVariableValueElementId;
            
            private global::System.Data.DataColumn columnRecodedVariableValueId;
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnVariablePickListElementId;
            
            private global::System.Data.DataColumn columnVariablePickListElementDisplayName;
            
            private global::System.Data.DataColumn columnVariablePickListElementValue;
            
            private global::System.Data.DataColumn columnBeginValue;
            
            private global::System.Data.DataColumn columnEndValue;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public RecodedVariableValueElementDataTable() {
                this.TableName = "RecodedVariableValueElement";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn RecodedVariableValueElementIdColumn {
                get {
                    return this.columnRecodedVariableValueElementId;
                }
            }
            
            public global::System.Data.DataColumn RecodedVariableValueIdColumn {
                get {
                    return this.columnRecodedVariableValueId;
                }
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementIdColumn {
                get {
                    return this.columnVariablePickListElementId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementDisplayNameColumn {
                get {
                    return this.columnVariablePickListElementDisplayName;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementValueColumn {
                get {
                    return this.columnVariablePickListElementValue;
                }
            }
            
            public global::System.Data.DataColumn BeginValueColumn {
                get {
                    return this.columnBeginValue;
                }
            }
            
            public global::System.Data.DataColumn EndValueColumn {
                get {
                    return this.columnEndValue;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddRecodedVariableValueElementRow(RecodedVariableValueElementRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnRecodedVariableValueElementId = base.Columns["RecodedVariableValueElementId"];
                this.columnRecodedVariableValueId = base.Columns["RecodedVariableValueId"];
                this.columnDataSetOutputVariableId = base.Columns["DataSetOutputVariableId"];
                this.columnVariablePickListElementId = base.Columns["VariablePickListElementId"];
                this.columnVariablePickListElementDisplayName = base.Columns["VariablePickListElementDisplayName"];
                this.columnVariablePickListElementValue = base.Columns["VariablePickListElementValue"];
                this.columnBeginValue = base.Columns["BeginValue"];
                this.columnEndValue = base.Columns["EndValue"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnRecodedVariableValueElementId = new global::System.Data.DataColumn("RecodedVariableValueElementId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecodedVariableValueElementId);
                this.columnRecodedVariableValueId = new global::System.Data.DataColumn("RecodedVariableValueId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRecodedVariableValueId);
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnVariablePickListElementId = new global::System.Data.DataColumn("VariablePickListElementId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementId);
                this.columnVariablePickListElementDisplayName = new global::System.Data.DataColumn("VariablePickListElementDisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementDisplayName);
                this.columnVariablePickListElementValue = new global::System.Data.DataColumn("VariablePickListElementValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementValue);
                this.columnBeginValue = new global::System.Data.DataColumn("BeginValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBeginValue);
                this.columnEndValue = new global::System.Data.DataColumn("EndValue", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndValue);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("RecodedVariableValueElementKey1", new global::System.Data.DataColumn[] {
                                this.columnRecodedVariableValueElementId}, true));
                this.columnRecodedVariableValueElementId.AutoIncrement = true;
                this.columnRecodedVariableValueElementId.AutoIncrementSeed = -1;
                this.columnRecodedVariableValueElementId.AutoIncrementStep = -1;
                this.columnRecodedVariableValueElementId.Unique = true;
            }
            
            public RecodedVariableValueElementRow NewRecodedVariableValueElementRow() {
                return ((RecodedVariableValueElementRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RecodedVariableValueElementRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(RecodedVariableValueElementRow);
            }
        }
    }
}

#pragma warning restore 1591
