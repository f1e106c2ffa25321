#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class AdverseEventDataSet : global::System.Data.DataSet {
        
        private AdverseEventDataTable tableAdverseEvent;
        
        public AdverseEventDataSet() {
            this.InitClass();
        }
        
        public AdverseEventDataTable AdverseEvent {
            get {
                return this.tableAdverseEvent;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "AdverseEventDataSet";
            this.tableAdverseEvent = new AdverseEventDataTable();
            base.Tables.Add(this.tableAdverseEvent);
        }
        
        public partial class AdverseEventDataTable : global::System.Data.TypedTableBase<AdverseEventRow> {
            
            private global::System.Data.DataColumn columnAdverseEventId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSeriousnessId;
            
            private global::System.Data.DataColumn columnCausalityId;
            
            private global::System.Data.DataColumn columnIsResolved;
            
            private global::System.Data.DataColumn columnIsRequired;
            
            private global::System.Data.DataColumn columnIsEventExpected;
            
            private global::System.Data.DataColumn columnAdverseEventName;
            
            private global::System.Data.DataColumn columnAdverseEventDescription;
            
            private global::System.Data.DataColumn columnBeginDate;
            
            private global::System.Data.DataColumn columnEndDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public AdverseEventDataTable() {
                this.TableName = "AdverseEvent";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn AdverseEventIdColumn {
                get {
                    return this.columnAdverseEventId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SeriousnessIdColumn {
                get {
                    return this.columnSeriousnessId;
                }
            }
            
            public global::System.Data.DataColumn CausalityIdColumn {
                get {
                    return this.columnCausalityId;
                }
            }
            
            public global::System.Data.DataColumn IsResolvedColumn {
                get {
                    return this.columnIsResolved;
                }
            }
            
            public global::System.Data.DataColumn IsRequiredColumn {
                get {
                    return this.columnIsRequired;
                }
            }
            
            public global::System.Data.DataColumn IsEventExpectedColumn {
                get {
                    return this.columnIsEventExpected;
                }
            }
            
            public global::System.Data.DataColumn AdverseEventNameColumn {
                get {
                    return this.columnAdverseEventName;
                }
            }
            
            public global::System.Data.DataColumn AdverseEventDescriptionColumn {
                get {
                    return this.columnAdverseEventDescription;
                }
            }
            
            public global::System.Data.DataColumn BeginDateColumn {
                get {
                    return this.columnBeginDate;
                }
            }
            
            public global::System.Data.DataColumn EndDateColumn {
                get {
                    return this.columnEndDate;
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
            
            public AdverseEventRow this[int index] {
                get {
                    return ((AdverseEventRow)(this.Rows[index]));
                }
            }
            
            public void AddAdverseEventRow(AdverseEventRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAdverseEventId = new global::System.Data.DataColumn("AdverseEventId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdverseEventId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSeriousnessId = new global::System.Data.DataColumn("SeriousnessId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSeriousnessId);
                this.columnCausalityId = new global::System.Data.DataColumn("CausalityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCausalityId);
                this.columnIsResolved = new global::System.Data.DataColumn("IsResolved", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsResolved);
                this.columnIsRequired = new global::System.Data.DataColumn("IsRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRequired);
                this.columnIsEventExpected = new global::System.Data.DataColumn("IsEventExpected", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsEventExpected);
                this.columnAdverseEventName = new global::System.Data.DataColumn("AdverseEventName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdverseEventName);
                this.columnAdverseEventDescription = new global::System.Data.DataColumn("AdverseEventDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdverseEventDescription);
                this.columnBeginDate = new global::System.Data.DataColumn("BeginDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBeginDate);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AdverseEventRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AdverseEventRow);
            }
        }
        
        public partial class AdverseEventRow : global::System.Data.DataRow {
            
            private AdverseEventDataTable tableAdverseEvent;
            
            internal AdverseEventRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAdverseEvent = ((AdverseEventDataTable)(this.Table));
            }
            
            public int AdverseEventId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.AdverseEventIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AdverseEventId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.AdverseEventIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.SubjectIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.ProjectIdColumn] = value;
                }
            }
            
            public int SeriousnessId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.SeriousnessIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SeriousnessId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.SeriousnessIdColumn] = value;
                }
            }
            
            public int CausalityId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.CausalityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CausalityId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.CausalityIdColumn] = value;
                }
            }
            
            public bool IsResolved {
                get {
                    try {
                        return ((bool)(this[this.tableAdverseEvent.IsResolvedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsResolved\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.IsResolvedColumn] = value;
                }
            }
            
            public bool IsRequired {
                get {
                    try {
                        return ((bool)(this[this.tableAdverseEvent.IsRequiredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsRequired\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.IsRequiredColumn] = value;
                }
            }
            
            public bool IsEventExpected {
                get {
                    try {
                        return ((bool)(this[this.tableAdverseEvent.IsEventExpectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsEventExpected\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.IsEventExpectedColumn] = value;
                }
            }
            
            public string AdverseEventName {
                get {
                    try {
                        return ((string)(this[this.tableAdverseEvent.AdverseEventNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AdverseEventName\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.AdverseEventNameColumn] = value;
                }
            }
            
            public string AdverseEventDescription {
                get {
                    try {
                        return ((string)(this[this.tableAdverseEvent.AdverseEventDescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AdverseEventDescription\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.AdverseEventDescriptionColumn] = value;
                }
            }
            
            public System.DateTime BeginDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAdverseEvent.BeginDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BeginDate\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.BeginDateColumn] = value;
                }
            }
            
            public System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAdverseEvent.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EndDate\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.EndDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableAdverseEvent.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.LastUpdateUserIdColumn] = value;
                }
            }
            
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAdverseEvent.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.LastUpdateDateColumn] = value;
                }
            }
            
            public bool IsSeriousnessIdNull() {
                return this.IsNull(this.tableAdverseEvent.SeriousnessIdColumn);
            }
            
            public bool IsCausalityIdNull() {
                return this.IsNull(this.tableAdverseEvent.CausalityIdColumn);
            }
            
            public bool IsAdverseEventDescriptionNull() {
                return this.IsNull(this.tableAdverseEvent.AdverseEventDescriptionColumn);
            }
            
            public bool IsEndDateNull() {
                return this.IsNull(this.tableAdverseEvent.EndDateColumn);
            }
        }
    }
}

#pragma warning restore 1591
