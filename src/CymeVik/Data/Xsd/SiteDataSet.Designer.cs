#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SiteDataSet : global::System.Data.DataSet {
        
        private SiteTableDataTable tableSiteTable;
        
        public SiteDataSet() {
            this.InitClass();
        }
        
        public SiteTableDataTable SiteTable {
            get {
                return this.tableSiteTable;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SiteDataSet";
            this.tableSiteTable = new SiteTableDataTable();
            base.Tables.Add(this.tableSiteTable);
        }
        
        public partial class SiteTableDataTable : global::System.Data.TypedTableBase<SiteTableRow> {
            
            private global::System.Data.DataColumn columnAddress;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnSiteCode;
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnSiteName;
            
            private global::System.Data.DataColumn columnForAnonymousDataEntry;
            
            private global::System.Data.DataColumn columnIsAssigned;
            
            private global::System.Data.DataColumn columnIsInUse;
            
            private global::System.Data.DataColumn columnMaxEnrollment;
            
            private global::System.Data.DataColumn columnNumberOfSubjectsEnrolled;
            
            public SiteTableDataTable() {
                this.TableName = "SiteTable";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AddressColumn {
                get {
                    return this.columnAddress;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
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
            
            public global::System.Data.DataColumn SiteCodeColumn {
                get {
                    return this.columnSiteCode;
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
            
            public global::System.Data.DataColumn ForAnonymousDataEntryColumn {
                get {
                    return this.columnForAnonymousDataEntry;
                }
            }
            
            public global::System.Data.DataColumn IsAssignedColumn {
                get {
                    return this.columnIsAssigned;
                }
            }
            
            public global::System.Data.DataColumn IsInUseColumn {
                get {
                    return this.columnIsInUse;
                }
            }
            
            public global::System.Data.DataColumn MaxEnrollmentColumn {
                get {
                    return this.columnMaxEnrollment;
                }
            }
            
            public global::System.Data.DataColumn NumberOfSubjectsEnrolledColumn {
                get {
                    return this.columnNumberOfSubjectsEnrolled;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SiteTableRow this[int index] {
                get {
                    return ((SiteTableRow)(this.Rows[index]));
                }
            }
            
            public void AddSiteTableRow(SiteTableRow row) {
                this.Rows.Add(row);
            }
            
            public SiteTableRow FindBySiteId(int SiteId) {
                return ((SiteTableRow)(this.Rows.Find(new object[] {
                            SiteId})));
            }
            
            private void InitClass() {
                this.columnAddress = new global::System.Data.DataColumn("Address", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddress);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnSiteCode = new global::System.Data.DataColumn("SiteCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteCode);
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnSiteName = new global::System.Data.DataColumn("SiteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteName);
                this.columnForAnonymousDataEntry = new global::System.Data.DataColumn("ForAnonymousDataEntry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnForAnonymousDataEntry);
                this.columnIsAssigned = new global::System.Data.DataColumn("IsAssigned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAssigned);
                this.columnIsInUse = new global::System.Data.DataColumn("IsInUse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsInUse);
                this.columnMaxEnrollment = new global::System.Data.DataColumn("MaxEnrollment", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxEnrollment);
                this.columnNumberOfSubjectsEnrolled = new global::System.Data.DataColumn("NumberOfSubjectsEnrolled", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberOfSubjectsEnrolled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("SiteTableKey1", new global::System.Data.DataColumn[] {
                                this.columnSiteId}, true));
                this.columnSiteId.AllowDBNull = false;
                this.columnSiteId.Unique = true;
            }
            
            public SiteTableRow NewSiteTableRow() {
                return ((SiteTableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SiteTableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SiteTableRow);
            }
        }
        
        public partial class SiteTableRow : global::System.Data.DataRow {
            
            private SiteTableDataTable tableSiteTable;
            
            internal SiteTableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSiteTable = ((SiteTableDataTable)(this.Table));
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableSiteTable.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.CustomerIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSiteTable.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableSiteTable.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string SiteCode {
                get {
                    try {
                        return ((string)(this[this.tableSiteTable.SiteCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteCode\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.SiteCodeColumn] = value;
                }
            }
            
            public int SiteId {
                get {
                    return ((int)(this[this.tableSiteTable.SiteIdColumn]));
                }
                set {
                    this[this.tableSiteTable.SiteIdColumn] = value;
                }
            }
            
            public string SiteName {
                get {
                    try {
                        return ((string)(this[this.tableSiteTable.SiteNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteName\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.SiteNameColumn] = value;
                }
            }
            
            public bool ForAnonymousDataEntry {
                get {
                    try {
                        return ((bool)(this[this.tableSiteTable.ForAnonymousDataEntryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ForAnonymousDataEntry\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.ForAnonymousDataEntryColumn] = value;
                }
            }
            
            public bool IsAssigned {
                get {
                    try {
                        return ((bool)(this[this.tableSiteTable.IsAssignedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsAssigned\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.IsAssignedColumn] = value;
                }
            }
            
            public bool IsInUse {
                get {
                    try {
                        return ((bool)(this[this.tableSiteTable.IsInUseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsInUse\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.IsInUseColumn] = value;
                }
            }
            
            public int MaxEnrollment {
                get {
                    try {
                        return ((int)(this[this.tableSiteTable.MaxEnrollmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxEnrollment\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.MaxEnrollmentColumn] = value;
                }
            }
            
            public int NumberOfSubjectsEnrolled {
                get {
                    try {
                        return ((int)(this[this.tableSiteTable.NumberOfSubjectsEnrolledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NumberOfSubjectsEnrolled\' in table \'SiteTable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteTable.NumberOfSubjectsEnrolledColumn] = value;
                }
            }
            
            public bool IsMaxEnrollmentNull() {
                return this.IsNull(this.tableSiteTable.MaxEnrollmentColumn);
            }
            
            public void SetMaxEnrollmentNull() {
                this[this.tableSiteTable.MaxEnrollmentColumn] = global::System.Convert.DBNull;
            }
            
            public bool IsNumberOfSubjectsEnrolledNull() {
                return this.IsNull(this.tableSiteTable.NumberOfSubjectsEnrolledColumn);
            }
        }
    }
}

#pragma warning restore 1591
