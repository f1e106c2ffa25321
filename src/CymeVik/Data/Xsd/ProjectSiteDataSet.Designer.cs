#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class ProjectSiteDataSet : global::System.Data.DataSet {
        
        private ProjectSiteDataTable tableProjectSite;
        
        public ProjectSiteDataSet() {
            this.InitClass();
        }
        
        public ProjectSiteDataTable ProjectSite {
            get {
                return this.tableProjectSite;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "ProjectSiteDataSet";
            this.tableProjectSite = new ProjectSiteDataTable();
            base.Tables.Add(this.tableProjectSite);
        }
        
        public partial class ProjectSiteDataTable : global::System.Data.TypedTableBase<ProjectSiteRow> {
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnSiteName;
            
            public ProjectSiteDataTable() {
                this.TableName = "ProjectSite";
                this.InitClass();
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
            
            private void InitClass() {
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnSiteName = new global::System.Data.DataColumn("SiteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteName);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProjectSiteRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ProjectSiteRow);
            }
        }
        
        public partial class ProjectSiteRow : global::System.Data.DataRow {
            
            private ProjectSiteDataTable tableProjectSite;
            
            internal ProjectSiteRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProjectSite = ((ProjectSiteDataTable)(this.Table));
            }
            
            public int SiteId {
                get {
                    try {
                        return ((int)(this[this.tableProjectSite.SiteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteId\' in table \'ProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSite.SiteIdColumn] = value;
                }
            }
            
            public string SiteName {
                get {
                    try {
                        return ((string)(this[this.tableProjectSite.SiteNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteName\' in table \'ProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjectSite.SiteNameColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
