namespace CymeVik.Data.Xsd {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DataSetDataSet : global::System.Data.DataSet {
        
        public partial class DataSetIntervalDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
                    
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.gt != null)) {
                    this.gt(this, new DataSetIntervalRowChangeEvent(((DataSetIntervalRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.gw != null)) {
                    this.gw(this, new DataSetIntervalRowChangeEvent(((DataSetIntervalRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.gv != null)) {
                    this.gv(this, new DataSetIntervalRowChangeEvent(((DataSetIntervalRow)(e.Row)), e.Action));
                }
            }        
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveDataSetIntervalRow(DataSetIntervalRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                DataSetDataSet ds = new DataSetDataSet();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "DataSetIntervalDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataSetRow : global::System.Data.DataRow {
            
            private DataSetDataTable tableDataSet;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataSetRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSet = ((DataSetDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetId {
                get {
                    try {
                        return ((int)(this[this.tableDataSet.DataSetIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetId\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.DataSetIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableDataSet.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.ProjectIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FilterId {
                get {
                    try {
                        return ((int)(this[this.tableDataSet.FilterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterId\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.FilterIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OutputIntervalGroupId {
                get {
                    try {
                        return ((int)(this[this.tableDataSet.OutputIntervalGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalGroupId\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.OutputIntervalGroupIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IntervalGroupName {
                get {
                    try {
                        return ((string)(this[this.tableDataSet.IntervalGroupNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalGroupName\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.IntervalGroupNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataSetName {
                get {
                    try {
                        return ((string)(this[this.tableDataSet.DataSetNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetName\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.DataSetNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FilterName {
                get {
                    try {
                        return ((string)(this[this.tableDataSet.FilterNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterName\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.FilterNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IncludeOnlyEnrolledSubjects {
                get {
                    try {
                        return ((bool)(this[this.tableDataSet.IncludeOnlyEnrolledSubjectsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeOnlyEnrolledSubjects\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.IncludeOnlyEnrolledSubjectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableDataSet.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.LastUpdateUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableDataSet.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'DataSet\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSet.LastUpdateDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetIdNull() {
                return this.IsNull(this.tableDataSet.DataSetIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetIdNull() {
                this[this.tableDataSet.DataSetIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableDataSet.ProjectIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProjectIdNull() {
                this[this.tableDataSet.ProjectIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilterIdNull() {
                return this.IsNull(this.tableDataSet.FilterIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilterIdNull() {
                this[this.tableDataSet.FilterIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOutputIntervalGroupIdNull() {
                return this.IsNull(this.tableDataSet.OutputIntervalGroupIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOutputIntervalGroupIdNull() {
                this[this.tableDataSet.OutputIntervalGroupIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalGroupNameNull() {
                return this.IsNull(this.tableDataSet.IntervalGroupNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalGroupNameNull() {
                this[this.tableDataSet.IntervalGroupNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetNameNull() {
                return this.IsNull(this.tableDataSet.DataSetNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetNameNull() {
                this[this.tableDataSet.DataSetNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFilterNameNull() {
                return this.IsNull(this.tableDataSet.FilterNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFilterNameNull() {
                this[this.tableDataSet.FilterNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIncludeOnlyEnrolledSubjectsNull() {
                return this.IsNull(this.tableDataSet.IncludeOnlyEnrolledSubjectsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIncludeOnlyEnrolledSubjectsNull() {
                this[this.tableDataSet.IncludeOnlyEnrolledSubjectsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableDataSet.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableDataSet.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableDataSet.LastUpdateDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableDataSet.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataSetOutputVariableRow : global::System.Data.DataRow {
            
            private DataSetOutputVariableDataTable tableDataSetOutputVariable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataSetOutputVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetOutputVariable = ((DataSetOutputVariableDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetOutputVariableId {
                get {
                    return ((int)(this[this.tableDataSetOutputVariable.DataSetOutputVariableIdColumn]));
                }
                set {
                    this[this.tableDataSetOutputVariable.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OriginalDataSetOutputVariableId {
                get {
                    return ((int)(this[this.tableDataSetOutputVariable.OriginalDataSetOutputVariableIdColumn]));
                }
                set {
                    this[this.tableDataSetOutputVariable.OriginalDataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.DataSetIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetId\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DataSetIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OutputVariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.OutputVariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputVariableTypeId\' in table \'DataSetOutputVariable\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.OutputVariableTypeIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IncludeMissingValues {
                get {
                    try {
                        return ((bool)(this[this.tableDataSetOutputVariable.IncludeMissingValuesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeMissingValues\' in table \'DataSetOutputVariable\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.IncludeMissingValuesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ApplyIntervalsMethodId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ApplyIntervalsMethodId\' in table \'DataSetOutputVariable\' is" +
                                " DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.VariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DisplayOrder {
                get {
                    try {
                        return ((short)(this[this.tableDataSetOutputVariable.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DisplayOrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal DisplayOrderDecimal {
                get {
                    try {
                        return ((decimal)(this[this.tableDataSetOutputVariable.DisplayOrderDecimalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrderDecimal\' in table \'DataSetOutputVariable\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DisplayOrderDecimalColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DataExportNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ScriptLanguageId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.ScriptLanguageIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScriptLanguageId\' in table \'DataSetOutputVariable\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.ScriptLanguageIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.ExpressionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'DataSetOutputVariable\' is DBN" +
                                "ull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.UserDefinedFunctionsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'DataSetOutputVariable\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.LastUpdateUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableDataSetOutputVariable.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.LastUpdateDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DataSetIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetIdNull() {
                this[this.tableDataSetOutputVariable.DataSetIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOutputVariableTypeIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.OutputVariableTypeIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOutputVariableTypeIdNull() {
                this[this.tableDataSetOutputVariable.OutputVariableTypeIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIncludeMissingValuesNull() {
                return this.IsNull(this.tableDataSetOutputVariable.IncludeMissingValuesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIncludeMissingValuesNull() {
                this[this.tableDataSetOutputVariable.IncludeMissingValuesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsApplyIntervalsMethodIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetApplyIntervalsMethodIdNull() {
                this[this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariableIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.VariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariableIdNull() {
                this[this.tableDataSetOutputVariable.VariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayOrderNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DisplayOrderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayOrderNull() {
                this[this.tableDataSetOutputVariable.DisplayOrderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayOrderDecimalNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DisplayOrderDecimalColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayOrderDecimalNull() {
                this[this.tableDataSetOutputVariable.DisplayOrderDecimalColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tableDataSetOutputVariable.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataExportNameNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DataExportNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataExportNameNull() {
                this[this.tableDataSetOutputVariable.DataExportNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableDataSetOutputVariable.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableDataSetOutputVariable.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsScriptLanguageIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.ScriptLanguageIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetScriptLanguageIdNull() {
                this[this.tableDataSetOutputVariable.ScriptLanguageIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExpressionNull() {
                return this.IsNull(this.tableDataSetOutputVariable.ExpressionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExpressionNull() {
                this[this.tableDataSetOutputVariable.ExpressionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserDefinedFunctionsNull() {
                return this.IsNull(this.tableDataSetOutputVariable.UserDefinedFunctionsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUserDefinedFunctionsNull() {
                this[this.tableDataSetOutputVariable.UserDefinedFunctionsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableDataSetOutputVariable.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableDataSetOutputVariable.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableDataSetOutputVariable.LastUpdateDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableDataSetOutputVariable.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DataSetInputVariableRow : global::System.Data.DataRow {
            
            private DataSetInputVariableDataTable tableDataSetInputVariable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataSetInputVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetInputVariable = ((DataSetInputVariableDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetInputVariableId {
                get {
                    return ((int)(this[this.tableDataSetInputVariable.DataSetInputVariableIdColumn]));
                }
                set {
                    this[this.tableDataSetInputVariable.DataSetInputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'DataSetInputVariable\' is " +
                                "DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.DataSetIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DataSetIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
