namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariableGroup", Namespace="http://tempuri.org/")]
    public partial class SLCVariableGroup : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool AllowDoubleDataEntryField;
        
        private bool AllowOtherProjectsToCopyField;
        
        private bool AllowSubjectsToEnterDataField;
        
        private string CssClassField;
        
        private int DefaultAnswerWidthField;
        
        private int DefaultPromptWidthField;
        
        private string DescriptionField;
        
        private decimal DisplayOrderField;
        
        private bool DisplayRequiredFieldIndicatorsField;
        
        private bool DisplayVariableNumbersField;
        
        private bool HasPageBreakBeforeField;
        
        private bool IsElectronicSignatureRequiredField;
        
        private bool IsNameDisplayedField;
        
        private bool IsPublishedField;
        
        private System.DateTime LastUpdateDateField;
        
        private string NameField;
        
        private int VariableGroupIdField;
        
        private int VariableGroupIdentityField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool AllowDoubleDataEntry {
            get {
                return this.AllowDoubleDataEntryField;
            }
            set {
                if ((this.AllowDoubleDataEntryField.Equals(value) != true)) {
                    this.AllowDoubleDataEntryField = value;
                    this.RaisePropertyChanged("AllowDoubleDataEntry");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool AllowOtherProjectsToCopy {
            get {
                return this.AllowOtherProjectsToCopyField;
            }
            set {
                if ((this.AllowOtherProjectsToCopyField.Equals(value) != true)) {
                    this.AllowOtherProjectsToCopyField = value;
                    this.RaisePropertyChanged("AllowOtherProjectsToCopy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool AllowSubjectsToEnterData {
            get {
                return this.AllowSubjectsToEnterDataField;
            }
            set {
                if ((this.AllowSubjectsToEnterDataField.Equals(value) != true)) {
                    this.AllowSubjectsToEnterDataField = value;
                    this.RaisePropertyChanged("AllowSubjectsToEnterData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string CssClass {
            get {
                return this.CssClassField;
            }
            set {
                if ((object.ReferenceEquals(this.CssClassField, value) != true)) {
                    this.CssClassField = value;
                    this.RaisePropertyChanged("CssClass");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int DefaultAnswerWidth {
            get {
                return this.DefaultAnswerWidthField;
            }
            set {
                if ((this.DefaultAnswerWidthField.Equals(value) != true)) {
                    this.DefaultAnswerWidthField = value;
                    this.RaisePropertyChanged("DefaultAnswerWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int DefaultPromptWidth {
            get {
                return this.DefaultPromptWidthField;
            }
            set {
                if ((this.DefaultPromptWidthField.Equals(value) != true)) {
                    this.DefaultPromptWidthField = value;
                    this.RaisePropertyChanged("DefaultPromptWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public decimal DisplayOrder {
            get {
                return this.DisplayOrderField;
            }
            set {
                if ((this.DisplayOrderField.Equals(value) != true)) {
                    this.DisplayOrderField = value;
                    this.RaisePropertyChanged("DisplayOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool DisplayRequiredFieldIndicators {
            get {
                return this.DisplayRequiredFieldIndicatorsField;
            }
            set {
                if ((this.DisplayRequiredFieldIndicatorsField.Equals(value) != true)) {
                    this.DisplayRequiredFieldIndicatorsField = value;
                    this.RaisePropertyChanged("DisplayRequiredFieldIndicators");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool DisplayVariableNumbers {
            get {
                return this.DisplayVariableNumbersField;
            }
            set {
                if ((this.DisplayVariableNumbersField.Equals(value) != true)) {
                    this.DisplayVariableNumbersField = value;
                    this.RaisePropertyChanged("DisplayVariableNumbers");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HasPageBreakBefore {
            get {
                return this.HasPageBreakBeforeField;
            }
            set {
                if ((this.HasPageBreakBeforeField.Equals(value) != true)) {
                    this.HasPageBreakBeforeField = value;
                    this.RaisePropertyChanged("HasPageBreakBefore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsElectronicSignatureRequired {
            get {
                return this.IsElectronicSignatureRequiredField;
            }
            set {
                if ((this.IsElectronicSignatureRequiredField.Equals(value) != true)) {
                    this.IsElectronicSignatureRequiredField = value;
                    this.RaisePropertyChanged("IsElectronicSignatureRequired");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsNameDisplayed {
            get {
                return this.IsNameDisplayedField;
            }
            set {
                if ((this.IsNameDisplayedField.Equals(value) != true)) {
                    this.IsNameDisplayedField = value;
                    this.RaisePropertyChanged("IsNameDisplayed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsPublished {
            get {
                return this.IsPublishedField;
            }
            set {
                if ((this.IsPublishedField.Equals(value) != true)) {
                    this.IsPublishedField = value;
                    this.RaisePropertyChanged("IsPublished");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime LastUpdateDate {
            get {
                return this.LastUpdateDateField;
            }
            set {
                if ((this.LastUpdateDateField.Equals(value) != true)) {
                    this.LastUpdateDateField = value;
                    this.RaisePropertyChanged("LastUpdateDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int VariableGroupId {
            get {
                return this.VariableGroupIdField;
            }
            set {
                if ((this.VariableGroupIdField.Equals(value) != true)) {
                    this.VariableGroupIdField = value;
                    this.RaisePropertyChanged("VariableGroupId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int VariableGroupIdentity {
            get {
                return this.VariableGroupIdentityField;
            }
            set {
                if ((this.VariableGroupIdentityField.Equals(value) != true)) {
                    this.VariableGroupIdentityField = value;
                    this.RaisePropertyChanged("VariableGroupIdentity");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariable", Namespace="http://tempuri.org/")]
    public partial class SLCVariable : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool ActiveField;
        
        private string DataEntryPromptField;
        
        private string DataExportNameField;
        
        private string DefaultValueField;
        
        private string DescriptionField;
        
        private decimal DisplayOrderField;
        
        private bool ExportableField;
        
        private bool HasDataField;
        
        private bool HasPickListElementsField;
        
        private int IDField;
        
        private System.Nullable<int> IndentLevelField;
        
        private string LayoutTemplateField;
        
        private int LayoutTemplateIdField;
        
        private System.Nullable<int> LengthField;
        
        private string MaxValueField;
        
        private string MinValueField;
        
        private string NameField;
        
        private bool NotNumberedField;
        
        private System.Nullable<int> NumberOfTextLinesField;
        
        private RequiredType RequiredTypeField;
        
        private SLCVariableType VariableTypeField;
        
        private int VariableIdField;
        
        private Identity VariableIdentityField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool Active {
            get {
                return this.ActiveField;
            }
            set {
                if ((this.ActiveField.Equals(value) != true)) {
                    this.ActiveField = value;
                    this.RaisePropertyChanged("Active");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string DataEntryPrompt {
            get {
                return this.DataEntryPromptField;
            }
            set {
                if ((object.ReferenceEquals(this.DataEntryPromptField, value) != true)) {
                    this.DataEntryPromptField = value;
                    this.RaisePropertyChanged("DataEntryPrompt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string DataExportName {
            get {
                return this.DataExportNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DataExportNameField, value) != true)) {
                    this.DataExportNameField = value;
                    this.RaisePropertyChanged("DataExportName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string DefaultValue {
            get {
                return this.DefaultValueField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultValueField, value) != true)) {
                    this.DefaultValueField = value;
                    this.RaisePropertyChanged("DefaultValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public decimal DisplayOrder {
            get {
                return this.DisplayOrderField;
            }
            set {
                if ((this.DisplayOrderField.Equals(value) != true)) {
                    this.DisplayOrderField = value;
                    this.RaisePropertyChanged("DisplayOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool Exportable {
            get {
                return this.ExportableField;
            }
            set {
                if ((this.ExportableField.Equals(value) != true)) {
                    this.ExportableField = value;
                    this.RaisePropertyChanged("Exportable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HasData {
            get {
                return this.HasDataField;
            }
            set {
                if ((this.HasDataField.Equals(value) != true)) {
                    this.HasDataField = value;
                    this.RaisePropertyChanged("HasData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HasPickListElements {
            get {
                return this.HasPickListElementsField;
            }
            set {
                if ((this.HasPickListElementsField.Equals(value) != true)) {
                    this.HasPickListElementsField = value;
                    this.RaisePropertyChanged("HasPickListElements");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<int> IndentLevel {
            get {
                return this.IndentLevelField;
            }
            set {
                if ((this.IndentLevelField.Equals(value) != true)) {
                    this.IndentLevelField = value;
                    this.RaisePropertyChanged("IndentLevel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string LayoutTemplate {
            get {
                return this.LayoutTemplateField;
            }
            set {
                if ((object.ReferenceEquals(this.LayoutTemplateField, value) != true)) {
                    this.LayoutTemplateField = value;
                    this.RaisePropertyChanged("LayoutTemplate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int LayoutTemplateId {
            get {
                return this.LayoutTemplateIdField;
            }
            set {
                if ((this.LayoutTemplateIdField.Equals(value) != true)) {
                    this.LayoutTemplateIdField = value;
                    this.RaisePropertyChanged("LayoutTemplateId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<int> Length {
            get {
                return this.LengthField;
            }
            set {
                if ((this.LengthField.Equals(value) != true)) {
                    this.LengthField = value;
                    this.RaisePropertyChanged("Length");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string MaxValue {
            get {
                return this.MaxValueField;
            }
            set {
                if ((object.ReferenceEquals(this.MaxValueField, value) != true)) {
                    this.MaxValueField = value;
                    this.RaisePropertyChanged("MaxValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string MinValue {
            get {
                return this.MinValueField;
            }
            set {
                if ((object.ReferenceEquals(this.MinValueField, value) != true)) {
                    this.MinValueField = value;
                    this.RaisePropertyChanged("MinValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool NotNumbered {
            get {
                return this.NotNumberedField;
            }
            set {
                if ((this.NotNumberedField.Equals(value) != true)) {
                    this.NotNumberedField = value;
                    this.RaisePropertyChanged("NotNumbered");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<int> NumberOfTextLines {
            get {
                return this.NumberOfTextLinesField;
            }
            set {
                if ((this.NumberOfTextLinesField.Equals(value) != true)) {
                    this.NumberOfTextLinesField = value;
                    this.RaisePropertyChanged("NumberOfTextLines");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public RequiredType RequiredType {
            get {
                return this.RequiredTypeField;
            }
            set {
                if ((this.RequiredTypeField.Equals(value) != true)) {
                    this.RequiredTypeField = value;
                    this.RaisePropertyChanged("RequiredType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public SLCVariableType VariableType {
            get {
                return this.VariableTypeField;
            }
            set {
                if ((this.VariableTypeField.Equals(value) != true)) {
                    this.VariableTypeField = value;
                    this.RaisePropertyChanged("VariableType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public int VariableId {
            get {
                return this.VariableIdField;
            }
            set {
                if ((this.VariableIdField.Equals(value) != true)) {
                    this.VariableIdField = value;
                    this.RaisePropertyChanged("VariableId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false, Order=22)]
        public Identity VariableIdentity {
            get {
                return this.VariableIdentityField;
            }
            set {
                if ((object.ReferenceEquals(this.VariableIdentityField, value) != true)) {
                    this.VariableIdentityField = value;
                    this.RaisePropertyChanged("VariableIdentity");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Identity", Namespace="http://tempuri.org/")]
    public partial class Identity : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
