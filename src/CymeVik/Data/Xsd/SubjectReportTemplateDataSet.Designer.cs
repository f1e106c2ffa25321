#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SubjectReportTemplateDataSet : global::System.Data.DataSet {
        
        private SubjectReportTemplateDataTable tableSubjectReportTemplate;
        
        private SubjectReportTemplateAliasDataTable tableSubjectReportTemplateAlias;
        
        private SubjectReportTemplateIntervalDataTable tableSubjectReportTemplateInterval;
        
        private SubjectReportTemplateIntervalVariableGroupDataTable tableSubjectReportTemplateIntervalVariableGroup;
        
        public SubjectReportTemplateDataSet() {
            this.InitClass();
        }
        
        public SubjectReportTemplateDataTable SubjectReportTemplate {
            get {
                return this.tableSubjectReportTemplate;
            }
        }
        
        public SubjectReportTemplateAliasDataTable SubjectReportTemplateAlias {
            get {
                return this.tableSubjectReportTemplateAlias;
            }
        }
        
        public SubjectReportTemplateIntervalDataTable SubjectReportTemplateInterval {
            get {
                return this.tableSubjectReportTemplateInterval;
            }
        }
        
        public SubjectReportTemplateIntervalVariableGroupDataTable SubjectReportTemplateIntervalVariableGroup {
            get {
                return this.tableSubjectReportTemplateIntervalVariableGroup;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SubjectReportTemplateDataSet";
            this.tableSubjectReportTemplate = new SubjectReportTemplateDataTable();
            base.Tables.Add(this.tableSubjectReportTemplate);
            this.tableSubjectReportTemplateAlias = new SubjectReportTemplateAliasDataTable();
            base.Tables.Add(this.tableSubjectReportTemplateAlias);
            this.tableSubjectReportTemplateInterval = new SubjectReportTemplateIntervalDataTable();
            base.Tables.Add(this.tableSubjectReportTemplateInterval);
            this.tableSubjectReportTemplateIntervalVariableGroup = new SubjectReportTemplateIntervalVariableGroupDataTable();
            base.Tables.Add(this.tableSubjectReportTemplateIntervalVariableGroup);
        }
        
        public partial class SubjectReportTemplateDataTable : global::System.Data.TypedTableBase<SubjectReportTemplateRow> {
            
            private global::System.Data.DataColumn columnAvailableToSubjects;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnExecutableHeaderTemplate;
            
            private global::System.Data.DataColumn columnExecutableTemplate;
            
            private global::System.Data.DataColumn columnFooterHeight;
            
            private global::System.Data.DataColumn columnFooterHorizontalTextAlignmentId;
            
            private global::System.Data.DataColumn columnFooterTemplate;
            
            private global::System.Data.DataColumn columnHeaderHeight;
            
            private global::System.Data.DataColumn columnHeaderTemplate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnMarginBottom;
            
            private global::System.Data.DataColumn columnMarginLeft;
            
            private global::System.Data.DataColumn columnMarginRight;
            
            private global::System.Data.DataColumn columnMarginTop;
            
            private global::System.Data.DataColumn columnPageOrientationId;
            
            private global::System.Data.DataColumn columnPageSizeId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSubjectReportTemplateId;
            
            private global::System.Data.DataColumn columnTemplate;
            
            public SubjectReportTemplateDataTable() {
                this.TableName = "SubjectReportTemplate";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AvailableToSubjectsColumn {
                get {
                    return this.columnAvailableToSubjects;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn ExecutableHeaderTemplateColumn {
                get {
                    return this.columnExecutableHeaderTemplate;
                }
            }
            
            public global::System.Data.DataColumn ExecutableTemplateColumn {
                get {
                    return this.columnExecutableTemplate;
                }
            }
            
            public global::System.Data.DataColumn FooterHeightColumn {
                get {
                    return this.columnFooterHeight;
                }
            }
            
            public global::System.Data.DataColumn FooterHorizontalTextAlignmentIdColumn {
                get {
                    return this.columnFooterHorizontalTextAlignmentId;
                }
            }
            
            public global::System.Data.DataColumn FooterTemplateColumn {
                get {
                    return this.columnFooterTemplate;
                }
            }
            
            public global::System.Data.DataColumn HeaderHeightColumn {
                get {
                    return this.columnHeaderHeight;
                }
            }
            
            public global::System.Data.DataColumn HeaderTemplateColumn {
                get {
                    return this.columnHeaderTemplate;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn MarginBottomColumn {
                get {
                    return this.columnMarginBottom;
                }
            }
            
            public global::System.Data.DataColumn MarginLeftColumn {
                get {
                    return this.columnMarginLeft;
                }
            }
            
            public global::System.Data.DataColumn MarginRightColumn {
                get {
                    return this.columnMarginRight;
                }
            }
            
            public global::System.Data.DataColumn MarginTopColumn {
                get {
                    return this.columnMarginTop;
                }
            }
            
            public global::System.Data.DataColumn PageOrientationIdColumn {
                get {
                    return this.columnPageOrientationId;
                }
            }
            
            public global::System.Data.DataColumn PageSizeIdColumn {
                get {
                    return this.columnPageSizeId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectReportTemplateIdColumn {
                get {
                    return this.columnSubjectReportTemplateId;
                }
            }
            
            public global::System.Data.DataColumn TemplateColumn {
                get {
                    return this.columnTemplate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SubjectReportTemplateRow this[int index] {
                get {
                    return ((SubjectReportTemplateRow)(this.Rows[index]));
                }
            }
            
            public void AddSubjectReportTemplateRow(SubjectReportTemplateRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAvailableToSubjects = new global::System.Data.DataColumn("AvailableToSubjects", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAvailableToSubjects);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnExecutableHeaderTemplate = new global::System.Data.DataColumn("ExecutableHeaderTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableHeaderTemplate);
                this.columnExecutableTemplate = new global::System.Data.DataColumn("ExecutableTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableTemplate);
                this.columnFooterHeight = new global::System.Data.DataColumn("FooterHeight", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFooterHeight);
                this.columnFooterHorizontalTextAlignmentId = new global::System.Data.DataColumn("FooterHorizontalTextAlignmentId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFooterHorizontalTextAlignmentId);
                this.columnFooterTemplate = new global::System.Data.DataColumn("FooterTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFooterTemplate);
                this.columnHeaderHeight = new global::System.Data.DataColumn("HeaderHeight", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderHeight);
                this.columnHeaderTemplate = new global::System.Data.DataColumn("HeaderTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderTemplate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnMarginBottom = new global::System.Data.DataColumn("MarginBottom", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMarginBottom);
                this.columnMarginLeft = new global::System.Data.DataColumn("MarginLeft", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMarginLeft);
                this.columnMarginRight = new global::System.Data.DataColumn("MarginRight", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMarginRight);
                this.columnMarginTop = new global::System.Data.DataColumn("MarginTop", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMarginTop);
                this.columnPageOrientationId = new global::System.Data.DataColumn("PageOrientationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageOrientationId);
                this.columnPageSizeId = new global::System.Data.DataColumn("PageSizeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPageSizeId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSubjectReportTemplateId = new global::System.Data.DataColumn("SubjectReportTemplateId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectReportTemplateId);
                this.columnTemplate = new global::System.Data.DataColumn("Template", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemplate);
            }
            
            public SubjectReportTemplateRow NewSubjectReportTemplateRow() {
                return ((SubjectReportTemplateRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectReportTemplateRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectReportTemplateRow);
            }
        }
        
        public partial class SubjectReportTemplateRow : global::System.Data.DataRow {
            
            private SubjectReportTemplateDataTable tableSubjectReportTemplate;
            
            internal SubjectReportTemplateRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectReportTemplate = ((SubjectReportTemplateDataTable)(this.Table));
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableSubjectReportTemplate.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'SubjectReportTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplate.DescriptionColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableSubjectReportTemplate.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'SubjectReportTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplate.DisplayNameColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplate.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'SubjectReportTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplate.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplate.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'SubjectReportTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplate.ProjectIdColumn] = value;
                }
            }
            
            public int SubjectReportTemplateId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplate.SubjectReportTemplateIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectReportTemplateId\' in table \'SubjectReportTemplate\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplate.SubjectReportTemplateIdColumn] = value;
                }
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableSubjectReportTemplate.DescriptionColumn);
            }
            
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableSubjectReportTemplate.DisplayNameColumn);
            }
            
            public bool IsExecutableHeaderTemplateNull() {
                return this.IsNull(this.tableSubjectReportTemplate.ExecutableHeaderTemplateColumn);
            }
            
            public bool IsExecutableTemplateNull() {
                return this.IsNull(this.tableSubjectReportTemplate.ExecutableTemplateColumn);
            }
            
            public bool IsHeaderTemplateNull() {
                return this.IsNull(this.tableSubjectReportTemplate.HeaderTemplateColumn);
            }
        }
        
        public partial class SubjectReportTemplateAliasDataTable : global::System.Data.TypedTableBase<SubjectReportTemplateAliasRow> {
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnIsPartOfEncounterCollection;
            
            private global::System.Data.DataColumn columnSubjectReportTemplateId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnSubjectReportTemplateAliasId;
            
            public SubjectReportTemplateAliasDataTable() {
                this.TableName = "SubjectReportTemplateAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CurrentVariableAliasColumn {
                get {
                    return this.columnCurrentVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn IsIntermediateVariableColumn {
                get {
                    return this.columnIsIntermediateVariable;
                }
            }
            
            public global::System.Data.DataColumn IsPartOfEncounterCollectionColumn {
                get {
                    return this.columnIsPartOfEncounterCollection;
                }
            }
            
            public global::System.Data.DataColumn SubjectReportTemplateIdColumn {
                get {
                    return this.columnSubjectReportTemplateId;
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
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public void AddSubjectReportTemplateAliasRow(SubjectReportTemplateAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnIsPartOfEncounterCollection = new global::System.Data.DataColumn("IsPartOfEncounterCollection", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPartOfEncounterCollection);
                this.columnSubjectReportTemplateId = new global::System.Data.DataColumn("SubjectReportTemplateId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectReportTemplateId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnSubjectReportTemplateAliasId = new global::System.Data.DataColumn("SubjectReportTemplateAliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectReportTemplateAliasId);
            }
            
            public SubjectReportTemplateAliasRow NewSubjectReportTemplateAliasRow() {
                return ((SubjectReportTemplateAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectReportTemplateAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectReportTemplateAliasRow);
            }
        }
        
        public partial class SubjectReportTemplateAliasRow : global::System.Data.DataRow {
            
            private SubjectReportTemplateAliasDataTable tableSubjectReportTemplateAlias;
            
            internal SubjectReportTemplateAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectReportTemplateAlias = ((SubjectReportTemplateAliasDataTable)(this.Table));
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableSubjectReportTemplateAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableSubjectReportTemplateAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public bool IsPartOfEncounterCollection {
                get {
                    try {
                        return ((bool)(this[this.tableSubjectReportTemplateAlias.IsPartOfEncounterCollectionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsPartOfEncounterCollection\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.IsPartOfEncounterCollectionColumn] = value;
                }
            }
            
            public int SubjectReportTemplateId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateAlias.SubjectReportTemplateIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectReportTemplateId\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.SubjectReportTemplateIdColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableSubjectReportTemplateAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.VariableAliasColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'SubjectReportTemplateAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateAlias.VariableIdColumn] = value;
                }
            }
        }
        
        public partial class SubjectReportTemplateIntervalDataTable : global::System.Data.TypedTableBase<SubjectReportTemplateIntervalRow> {
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnSubjectReportTemplateId;
            
            public SubjectReportTemplateIntervalDataTable() {
                this.TableName = "SubjectReportTemplateInterval";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn SubjectReportTemplateIdColumn {
                get {
                    return this.columnSubjectReportTemplateId;
                }
            }
            
            private void InitClass() {
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnSubjectReportTemplateId = new global::System.Data.DataColumn("SubjectReportTemplateId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectReportTemplateId);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectReportTemplateIntervalRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectReportTemplateIntervalRow);
            }
        }
        
        public partial class SubjectReportTemplateIntervalRow : global::System.Data.DataRow {
            
            private SubjectReportTemplateIntervalDataTable tableSubjectReportTemplateInterval;
            
            internal SubjectReportTemplateIntervalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectReportTemplateInterval = ((SubjectReportTemplateIntervalDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateInterval.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'SubjectReportTemplateInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateInterval.IntervalIdColumn] = value;
                }
            }
            
            public int SubjectReportTemplateId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateInterval.SubjectReportTemplateIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectReportTemplateId\' in table \'SubjectReportTemplateInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateInterval.SubjectReportTemplateIdColumn] = value;
                }
            }
        }
        
        public partial class SubjectReportTemplateIntervalVariableGroupDataTable : global::System.Data.TypedTableBase<SubjectReportTemplateIntervalVariableGroupRow> {
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnSubjectReportTemplateId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            public SubjectReportTemplateIntervalVariableGroupDataTable() {
                this.TableName = "SubjectReportTemplateIntervalVariableGroup";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn SubjectReportTemplateIdColumn {
                get {
                    return this.columnSubjectReportTemplateId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public void AddSubjectReportTemplateIntervalVariableGroupRow(SubjectReportTemplateIntervalVariableGroupRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnSubjectReportTemplateId = new global::System.Data.DataColumn("SubjectReportTemplateId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectReportTemplateId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
            }
            
            public SubjectReportTemplateIntervalVariableGroupRow NewSubjectReportTemplateIntervalVariableGroupRow() {
                return ((SubjectReportTemplateIntervalVariableGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectReportTemplateIntervalVariableGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectReportTemplateIntervalVariableGroupRow);
            }
        }
        
        public partial class SubjectReportTemplateIntervalVariableGroupRow : global::System.Data.DataRow {
            
            private SubjectReportTemplateIntervalVariableGroupDataTable tableSubjectReportTemplateIntervalVariableGroup;
            
            internal SubjectReportTemplateIntervalVariableGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectReportTemplateIntervalVariableGroup = ((SubjectReportTemplateIntervalVariableGroupDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateIntervalVariableGroup.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'SubjectReportTemplateIntervalVariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateIntervalVariableGroup.IntervalIdColumn] = value;
                }
            }
            
            public int SubjectReportTemplateId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateIntervalVariableGroup.SubjectReportTemplateIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectReportTemplateId\' in table \'SubjectReportTemplateIntervalVariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateIntervalVariableGroup.SubjectReportTemplateIdColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectReportTemplateIntervalVariableGroup.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'SubjectReportTemplateIntervalVariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectReportTemplateIntervalVariableGroup.VariableGroupIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
