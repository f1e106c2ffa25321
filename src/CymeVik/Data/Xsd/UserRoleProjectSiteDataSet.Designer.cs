#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class UserRoleProjectSiteDataSet : global::System.Data.DataSet {
        
        private UserRoleProjectSiteDataTable tableUserRoleProjectSite;
        
        public UserRoleProjectSiteDataSet() {
            this.InitClass();
        }
        
        public UserRoleProjectSiteDataTable UserRoleProjectSite {
            get {
                return this.tableUserRoleProjectSite;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "UserRoleProjectSiteDataSet";
            this.tableUserRoleProjectSite = new UserRoleProjectSiteDataTable();
            base.Tables.Add(this.tableUserRoleProjectSite);
        }
        
        public partial class UserRoleProjectSiteDataTable : global::System.Data.TypedTableBase<UserRoleProjectSiteRow> {
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnRoleCode;
            
            private global::System.Data.DataColumn columnRoleId;
            
            private global::System.Data.DataColumn columnSiteName;
            
            public UserRoleProjectSiteDataTable() {
                this.TableName = "UserRoleProjectSite";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn SiteIdColumn {
                get {
                    return this.columnSiteId;
                }
            }
            
            public global::System.Data.DataColumn RoleCodeColumn {
                get {
                    return this.columnRoleCode;
                }
            }
            
            public global::System.Data.DataColumn RoleIdColumn {
                get {
                    return this.columnRoleId;
                }
            }
            
            public global::System.Data.DataColumn SiteNameColumn {
                get {
                    return this.columnSiteName;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            private void InitClass() {
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnRoleCode = new global::System.Data.DataColumn("RoleCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleCode);
                this.columnRoleId = new global::System.Data.DataColumn("RoleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleId);
                this.columnSiteName = new global::System.Data.DataColumn("SiteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteName);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserRoleProjectSiteRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserRoleProjectSiteRow);
            }
        }
        
        public partial class UserRoleProjectSiteRow : global::System.Data.DataRow {
            
            private UserRoleProjectSiteDataTable tableUserRoleProjectSite;
            
            internal UserRoleProjectSiteRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserRoleProjectSite = ((UserRoleProjectSiteDataTable)(this.Table));
            }
            
            public int SiteId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProjectSite.SiteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteId\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.SiteIdColumn] = value;
                }
            }
            
            public string RoleCode {
                get {
                    try {
                        return ((string)(this[this.tableUserRoleProjectSite.RoleCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleCode\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.RoleCodeColumn] = value;
                }
            }
            
            public int RoleId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProjectSite.RoleIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleId\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.RoleIdColumn] = value;
                }
            }
            
            public string SiteName {
                get {
                    try {
                        return ((string)(this[this.tableUserRoleProjectSite.SiteNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteName\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.SiteNameColumn] = value;
                }
            }
            
            public bool IsSiteIdNull() {
                return this.IsNull(this.tableUserRoleProjectSite.SiteIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
