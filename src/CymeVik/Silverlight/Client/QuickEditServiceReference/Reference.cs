namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariable", Namespace="http://schemas.datacontract.org/2004/07/CymeVik")]
    public partial class SLCVariable : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}

namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariableGroup", Namespace="http://schemas.datacontract.org/2004/07/CymeVik")]
    public partial class SLCVariableGroup : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}

namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCException", Namespace="http://schemas.datacontract.org/2004/07/CymeVik.Datasets.SharedDatasetTableA" +
        "dapters")]
    public partial class SLCException : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

    }
}

namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCUpdateVariableException", Namespace="http://schemas.datacontract.org/2004/07/CymeVik.Datasets.TemplateDatasetTableAdap" +
        "ters")]
    public partial class SLCUpdateVariableException : CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException {
    }
}

namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetVariableGroupsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVariableGroups", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequestBody Body;
        
        public GetVariableGroupsRequest() {
        }
        
        public GetVariableGroupsRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetVariableGroupsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public int customerId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public System.Nullable<int> projectId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category;
        
        public GetVariableGroupsRequestBody() {
        }
        
        public GetVariableGroupsRequestBody(int customerId, System.Nullable<int> projectId, CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category) {
            this.customerId = customerId;
            this.projectId = projectId;
            this.category = category;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetVariableGroupsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVariableGroupsResponse", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponseBody Body;
        
        public GetVariableGroupsResponse() {
        }
        
        public GetVariableGroupsResponse(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetVariableGroupsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> GetVariableGroupsResult;
        
        public GetVariableGroupsResponseBody() {
        }
        
        public GetVariableGroupsResponseBody(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> GetVariableGroupsResult) {
            this.GetVariableGroupsResult = GetVariableGroupsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CopyVariablesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="CopyVariables", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequestBody Body;
        
        public CopyVariablesRequest() {
        }
        
        public CopyVariablesRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class CopyVariablesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables;
        
        public CopyVariablesRequestBody() {
        }
        
        public CopyVariablesRequestBody(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables) {
            this.variables = variables;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class CopyVariablesResponse {
        
        public CopyVariablesResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteVariablesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteVariables", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequestBody Body;
        
        public DeleteVariablesRequest() {
        }
        
        public DeleteVariablesRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DeleteVariablesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables;
        
        public DeleteVariablesRequestBody() {
        }
        
        public DeleteVariablesRequestBody(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables) {
            this.variables = variables;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DeleteVariablesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DeleteVariablesResponse", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponseBody Body;
        
        public DeleteVariablesResponse() {
        }
        
        public DeleteVariablesResponse(CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DeleteVariablesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException DeleteVariablesResult;
        
        public DeleteVariablesResponseBody() {
        }
        
        public DeleteVariablesResponseBody(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException DeleteVariablesResult) {
            this.DeleteVariablesResult = DeleteVariablesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetVariablesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVariables", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequestBody Body;
        
        public GetVariablesRequest() {
        }
        
        public GetVariablesRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GetVariablesRequestBody {
        
        public GetVariablesRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetVariablesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVariablesResponse", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponseBody Body;
        
        public GetVariablesResponse() {
        }
        
        public GetVariablesResponse(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class GetVariablesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> GetVariablesResult;
        
        public GetVariablesResponseBody() {
        }
        
        public GetVariablesResponseBody(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> GetVariablesResult) {
            this.GetVariablesResult = GetVariablesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SaveVariableGroupsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveVariableGroups", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequestBody Body;
        
        public SaveVariableGroupsRequest() {
        }
        
        public SaveVariableGroupsRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SaveVariableGroupsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups;
        
        public SaveVariableGroupsRequestBody() {
        }
        
        public SaveVariableGroupsRequestBody(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups) {
            this.variableGroups = variableGroups;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SaveVariableGroupsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveVariableGroupsResponse", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponseBody Body;
        
        public SaveVariableGroupsResponse() {
        }
        
        public SaveVariableGroupsResponse(CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SaveVariableGroupsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException SaveVariableGroupsResult;
        
        public SaveVariableGroupsResponseBody() {
        }
        
        public SaveVariableGroupsResponseBody(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException SaveVariableGroupsResult) {
            this.SaveVariableGroupsResult = SaveVariableGroupsResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UpdateVariableRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UpdateVariable", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequestBody Body;
        
        public UpdateVariableRequest() {
        }
        
        public UpdateVariableRequest(CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdateVariableRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable;
        
        public UpdateVariableRequestBody() {
        }
        
        public UpdateVariableRequestBody(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable) {
            this.slcVariable = slcVariable;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UpdateVariableResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UpdateVariableResponse", Namespace="http://tempuri.org/", Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponseBody Body;
        
        public UpdateVariableResponse() {
        }
        
        public UpdateVariableResponse(CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdateVariableResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException UpdateVariableResult;
        
        public UpdateVariableResponseBody() {
        }
        
        public UpdateVariableResponseBody(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException UpdateVariableResult) {
            this.UpdateVariableResult = UpdateVariableResult;
        }
    }
}

namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/CymeVik")]
    public enum VariableGroupCategory {
        
        Unknown,
        
        Template,
        
        Project,
        
        Observation,
        
        AssessmentAssignment,
        
        StudyAssignment,
        
        SessionVariables,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="QuickEditServiceReference.QuickEditServiceSoap")]
    public interface QuickEditServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetVariableGroups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse EndGetVariableGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CopyVariables", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCopyVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesResponse EndCopyVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteVariables", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDeleteVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse EndDeleteVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateVariableGroupCopy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndCreateVariableGroupCopy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RestoreVariableGroupCopy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndRestoreVariableGroupCopy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetVariables", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse EndGetVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SaveVariableGroups", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSaveVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse EndSaveVariableGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateVariable", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginUpdateVariable(CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequest request, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse EndUpdateVariable(System.IAsyncResult result);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetVariableGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetVariableGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup>)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeleteVariablesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DeleteVariablesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetVariablesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetVariablesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable>)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SaveVariableGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SaveVariableGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdateVariableCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpdateVariableCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class QuickEditServiceSoapClient : System.ServiceModel.ClientBase<CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap>, CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap {
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginGetVariableGroupsDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndGetVariableGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVariableGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginCopyVariablesDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndCopyVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onCopyVariablesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginDeleteVariablesDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndDeleteVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteVariablesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginCreateVariableGroupCopyDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndCreateVariableGroupCopyDelegate;
        
        private System.Threading.SendOrPostCallback onCreateVariableGroupCopyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginRestoreVariableGroupCopyDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndRestoreVariableGroupCopyDelegate;
        
        private System.Threading.SendOrPostCallback onRestoreVariableGroupCopyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginGetVariablesDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndGetVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onGetVariablesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginSaveVariableGroupsDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndSaveVariableGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveVariableGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginUpdateVariableDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndUpdateVariableDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateVariableCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public System.Net.CookieContainer CookieContainer
        {
            get
            {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager =
                    this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if (httpCookieContainerManager != null)
                {
                    return httpCookieContainerManager.CookieContainer;

                }
                else
                {
                    return null;

                }
            }
            set
            {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager =
                    this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if (httpCookieContainerManager != null)
                {
                    httpCookieContainerManager.CookieContainer = value;

                }
                else
                {
                    throw new System.InvalidOperationException(
                        "Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");

                }
            }
        }

        public event System.EventHandler<GetVariableGroupsCompletedEventArgs> GetVariableGroupsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CopyVariablesCompleted;

        public event System.EventHandler<DeleteVariablesCompletedEventArgs> DeleteVariablesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateVariableGroupCopyCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreVariableGroupCopyCompleted;

        public event System.EventHandler<GetVariablesCompletedEventArgs> GetVariablesCompleted;

        public event System.EventHandler<SaveVariableGroupsCompletedEventArgs> SaveVariableGroupsCompleted;

        public event System.EventHandler<UpdateVariableCompletedEventArgs> UpdateVariableCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        public QuickEditServiceSoapClient() {
        }
        
        public QuickEditServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public QuickEditServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QuickEditServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QuickEditServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginGetVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVariableGroups(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetVariableGroups(int customerId, System.Nullable<int> projectId, CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequestBody();
            inValue.Body.customerId = customerId;
            inValue.Body.projectId = projectId;
            inValue.Body.category = category;
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginGetVariableGroups(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse QuickEditServiceReference.QuickEditServiceSoap.EndGetVariableGroups(System.IAsyncResult result) {
            return base.Channel.EndGetVariableGroups(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> EndGetVariableGroups(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse retVal =
                ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndGetVariableGroups(result);
            return retVal.Body.GetVariableGroupsResult;
        }

        private System.IAsyncResult OnBeginGetVariableGroups(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            int customerId = ((int)(inValues[0]));
            System.Nullable<int> projectId = ((System.Nullable<int>)(inValues[1]));
            CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category = ((CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory)(inValues[2]));
            return this.BeginGetVariableGroups(customerId, projectId, category, callback, asyncState);
        }

        private object[] OnEndGetVariableGroups(System.IAsyncResult result)
        {
            System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> retVal =
                this.EndGetVariableGroups(result);
            return new object[] {retVal};
        }

        private void OnGetVariableGroupsCompleted(object state)
        {
            if ((this.GetVariableGroupsCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVariableGroupsCompleted(this, new GetVariableGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVariableGroupsAsync(int customerId, System.Nullable<int> projectId, CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category) {
            this.GetVariableGroupsAsync(customerId, projectId, category, null);
        }
        
        public void GetVariableGroupsAsync(int customerId, System.Nullable<int> projectId, CymeVik.Silverlight.Client.QuickEditServiceReference.VariableGroupCategory category, object userState) {
            if ((this.onBeginGetVariableGroupsDelegate == null)) {
                this.onBeginGetVariableGroupsDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginGetVariableGroups);
            }
            if ((this.onEndGetVariableGroupsDelegate == null)) {
                this.onEndGetVariableGroupsDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndGetVariableGroups);
            }
            if ((this.onGetVariableGroupsCompletedDelegate == null)) {
                this.onGetVariableGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVariableGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVariableGroupsDelegate, new object[] {
                        customerId,
                        projectId,
                        category}, this.onEndGetVariableGroupsDelegate, this.onGetVariableGroupsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginCopyVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCopyVariables(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCopyVariables(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequestBody();
            inValue.Body.variables = variables;
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginCopyVariables(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesResponse QuickEditServiceReference.QuickEditServiceSoap.EndCopyVariables(System.IAsyncResult result) {
            return base.Channel.EndCopyVariables(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndCopyVariables(System.IAsyncResult result)
        {
            ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndCopyVariables(result);
        }

        private System.IAsyncResult OnBeginCopyVariables(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables = ((System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable>)(inValues[0]));
            return this.BeginCopyVariables(variables, callback, asyncState);
        }

        private object[] OnEndCopyVariables(System.IAsyncResult result)
        {
            this.EndCopyVariables(result);
            return null;
        }

        private void OnCopyVariablesCompleted(object state)
        {
            if ((this.CopyVariablesCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CopyVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CopyVariablesAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables) {
            this.CopyVariablesAsync(variables, null);
        }
        
        public void CopyVariablesAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables, object userState) {
            if ((this.onBeginCopyVariablesDelegate == null)) {
                this.onBeginCopyVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginCopyVariables);
            }
            if ((this.onEndCopyVariablesDelegate == null)) {
                this.onEndCopyVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndCopyVariables);
            }
            if ((this.onCopyVariablesCompletedDelegate == null)) {
                this.onCopyVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginCopyVariablesDelegate, new object[] {
                        variables}, this.onEndCopyVariablesDelegate, this.onCopyVariablesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginDeleteVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteVariables(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteVariables(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequestBody();
            inValue.Body.variables = variables;
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginDeleteVariables(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse QuickEditServiceReference.QuickEditServiceSoap.EndDeleteVariables(System.IAsyncResult result) {
            return base.Channel.EndDeleteVariables(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException EndDeleteVariables(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse retVal =
                ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndDeleteVariables(result);
            return retVal.Body.DeleteVariablesResult;
        }

        private System.IAsyncResult OnBeginDeleteVariables(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables = ((System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable>)(inValues[0]));
            return this.BeginDeleteVariables(variables, callback, asyncState);
        }

        private object[] OnEndDeleteVariables(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException retVal = this.EndDeleteVariables(result);
            return new object[] {retVal};
        }

        private void OnDeleteVariablesCompleted(object state)
        {
            if ((this.DeleteVariablesCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteVariablesCompleted(this, new DeleteVariablesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteVariablesAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables) {
            this.DeleteVariablesAsync(variables, null);
        }
        
        public void DeleteVariablesAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> variables, object userState) {
            if ((this.onBeginDeleteVariablesDelegate == null)) {
                this.onBeginDeleteVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteVariables);
            }
            if ((this.onEndDeleteVariablesDelegate == null)) {
                this.onEndDeleteVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndDeleteVariables);
            }
            if ((this.onDeleteVariablesCompletedDelegate == null)) {
                this.onDeleteVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteVariablesDelegate, new object[] {
                        variables}, this.onEndDeleteVariablesDelegate, this.onDeleteVariablesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateVariableGroupCopy(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void QuickEditServiceReference.QuickEditServiceSoap.EndCreateVariableGroupCopy(System.IAsyncResult result) {
            base.Channel.EndCreateVariableGroupCopy(result);
        }

        private System.IAsyncResult OnBeginCreateVariableGroupCopy(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginCreateVariableGroupCopy(callback, asyncState);
        }

        private object[] OnEndCreateVariableGroupCopy(System.IAsyncResult result)
        {
            ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndCreateVariableGroupCopy(result);
            return null;
        }

        private void OnCreateVariableGroupCopyCompleted(object state)
        {
            if ((this.CreateVariableGroupCopyCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateVariableGroupCopyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateVariableGroupCopyAsync() {
            this.CreateVariableGroupCopyAsync(null);
        }
        
        public void CreateVariableGroupCopyAsync(object userState) {
            if ((this.onBeginCreateVariableGroupCopyDelegate == null)) {
                this.onBeginCreateVariableGroupCopyDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginCreateVariableGroupCopy);
            }
            if ((this.onEndCreateVariableGroupCopyDelegate == null)) {
                this.onEndCreateVariableGroupCopyDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndCreateVariableGroupCopy);
            }
            if ((this.onCreateVariableGroupCopyCompletedDelegate == null)) {
                this.onCreateVariableGroupCopyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateVariableGroupCopyCompleted);
            }
            base.InvokeAsync(this.onBeginCreateVariableGroupCopyDelegate, null, this.onEndCreateVariableGroupCopyDelegate, this.onCreateVariableGroupCopyCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestoreVariableGroupCopy(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void QuickEditServiceReference.QuickEditServiceSoap.EndRestoreVariableGroupCopy(System.IAsyncResult result) {
            base.Channel.EndRestoreVariableGroupCopy(result);
        }

        private System.IAsyncResult OnBeginRestoreVariableGroupCopy(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginRestoreVariableGroupCopy(callback, asyncState);
        }

        private object[] OnEndRestoreVariableGroupCopy(System.IAsyncResult result)
        {
            ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndRestoreVariableGroupCopy(result);
            return null;
        }

        private void OnRestoreVariableGroupCopyCompleted(object state)
        {
            if ((this.RestoreVariableGroupCopyCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RestoreVariableGroupCopyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RestoreVariableGroupCopyAsync() {
            this.RestoreVariableGroupCopyAsync(null);
        }
        
        public void RestoreVariableGroupCopyAsync(object userState) {
            if ((this.onBeginRestoreVariableGroupCopyDelegate == null)) {
                this.onBeginRestoreVariableGroupCopyDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginRestoreVariableGroupCopy);
            }
            if ((this.onEndRestoreVariableGroupCopyDelegate == null)) {
                this.onEndRestoreVariableGroupCopyDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndRestoreVariableGroupCopy);
            }
            if ((this.onRestoreVariableGroupCopyCompletedDelegate == null)) {
                this.onRestoreVariableGroupCopyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestoreVariableGroupCopyCompleted);
            }
            base.InvokeAsync(this.onBeginRestoreVariableGroupCopyDelegate, null, this.onEndRestoreVariableGroupCopyDelegate, this.onRestoreVariableGroupCopyCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginGetVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVariables(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetVariables(System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequestBody();
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginGetVariables(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse QuickEditServiceReference.QuickEditServiceSoap.EndGetVariables(System.IAsyncResult result) {
            return base.Channel.EndGetVariables(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> EndGetVariables(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse retVal =
                ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndGetVariables(result);
            return retVal.Body.GetVariablesResult;
        }

        private System.IAsyncResult OnBeginGetVariables(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginGetVariables(callback, asyncState);
        }

        private object[] OnEndGetVariables(System.IAsyncResult result)
        {
            System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable> retVal =
                this.EndGetVariables(result);
            return new object[] {retVal};
        }

        private void OnGetVariablesCompleted(object state)
        {
            if ((this.GetVariablesCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVariablesCompleted(this, new GetVariablesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVariablesAsync() {
            this.GetVariablesAsync(null);
        }
        
        public void GetVariablesAsync(object userState) {
            if ((this.onBeginGetVariablesDelegate == null)) {
                this.onBeginGetVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginGetVariables);
            }
            if ((this.onEndGetVariablesDelegate == null)) {
                this.onEndGetVariablesDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndGetVariables);
            }
            if ((this.onGetVariablesCompletedDelegate == null)) {
                this.onGetVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginGetVariablesDelegate, null, this.onEndGetVariablesDelegate, this.onGetVariablesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginSaveVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveVariableGroups(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveVariableGroups(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequestBody();
            inValue.Body.variableGroups = variableGroups;
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginSaveVariableGroups(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse QuickEditServiceReference.QuickEditServiceSoap.EndSaveVariableGroups(System.IAsyncResult result) {
            return base.Channel.EndSaveVariableGroups(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException EndSaveVariableGroups(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse retVal =
                ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndSaveVariableGroups(result);
            return retVal.Body.SaveVariableGroupsResult;
        }

        private System.IAsyncResult OnBeginSaveVariableGroups(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups = ((System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup>)(inValues[0]));
            return this.BeginSaveVariableGroups(variableGroups, callback, asyncState);
        }

        private object[] OnEndSaveVariableGroups(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SLCException retVal = this.EndSaveVariableGroups(result);
            return new object[] {retVal};
        }

        private void OnSaveVariableGroupsCompleted(object state)
        {
            if ((this.SaveVariableGroupsCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveVariableGroupsCompleted(this, new SaveVariableGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveVariableGroupsAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups) {
            this.SaveVariableGroupsAsync(variableGroups, null);
        }
        
        public void SaveVariableGroupsAsync(System.Collections.ObjectModel.ObservableCollection<CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariableGroup> variableGroups, object userState) {
            if ((this.onBeginSaveVariableGroupsDelegate == null)) {
                this.onBeginSaveVariableGroupsDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginSaveVariableGroups);
            }
            if ((this.onEndSaveVariableGroupsDelegate == null)) {
                this.onEndSaveVariableGroupsDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndSaveVariableGroups);
            }
            if ((this.onSaveVariableGroupsCompletedDelegate == null)) {
                this.onSaveVariableGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveVariableGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveVariableGroupsDelegate, new object[] {
                        variableGroups}, this.onEndSaveVariableGroupsDelegate, this.onSaveVariableGroupsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult QuickEditServiceReference.QuickEditServiceSoap.BeginUpdateVariable(CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateVariable(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateVariable(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequest inValue =
                new CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequest();
            inValue.Body = new CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequestBody();
            inValue.Body.slcVariable = slcVariable;
            return ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).BeginUpdateVariable(
                inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse QuickEditServiceReference.QuickEditServiceSoap.EndUpdateVariable(System.IAsyncResult result) {
            return base.Channel.EndUpdateVariable(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException EndUpdateVariable(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse retVal =
                ((CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap)(this)).EndUpdateVariable(result);
            return retVal.Body.UpdateVariableResult;
        }

        private System.IAsyncResult OnBeginUpdateVariable(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable = ((CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable)(inValues[0]));
            return this.BeginUpdateVariable(slcVariable, callback, asyncState);
        }

        private object[] OnEndUpdateVariable(System.IAsyncResult result)
        {
            CymeVik.Silverlight.Client.QuickEditServiceReference.SLCUpdateVariableException retVal = this.EndUpdateVariable(result);
            return new object[] {retVal};
        }

        private void OnUpdateVariableCompleted(object state)
        {
            if ((this.UpdateVariableCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateVariableCompleted(this, new UpdateVariableCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateVariableAsync(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable) {
            this.UpdateVariableAsync(slcVariable, null);
        }
        
        public void UpdateVariableAsync(CymeVik.Silverlight.Client.QuickEditServiceReference.SLCVariable slcVariable, object userState) {
            if ((this.onBeginUpdateVariableDelegate == null)) {
                this.onBeginUpdateVariableDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginUpdateVariable);
            }
            if ((this.onEndUpdateVariableDelegate == null)) {
                this.onEndUpdateVariableDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndUpdateVariable);
            }
            if ((this.onUpdateVariableCompletedDelegate == null)) {
                this.onUpdateVariableCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateVariableCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateVariableDelegate, new object[] {
                        slcVariable}, this.onEndUpdateVariableDelegate, this.onUpdateVariableCompletedDelegate, userState);
        }

        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }

        private object[] OnEndOpen(System.IAsyncResult result)
        {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }

        private void OnOpenCompleted(object state)
        {
            if ((this.OpenCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }

        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }

        private object[] OnEndClose(System.IAsyncResult result)
        {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }

        private void OnCloseCompleted(object state)
        {
            if ((this.CloseCompleted != null))
            {
                System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs e =
                    ((System.ServiceModel.ClientBase<QuickEditServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<QuickEditServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override CymeVik.Silverlight.Client.QuickEditServiceReference.QuickEditServiceSoap CreateChannel() {
            return new QuickEditServiceSoapClientChannel(this);
        }
        
        private class QuickEditServiceSoapClientChannel : System.ServiceModel.ClientBase<QuickEditServiceSoap>.ChannelBase<QuickEditServiceSoap>, QuickEditServiceSoap {
            
            public QuickEditServiceSoapClientChannel(System.ServiceModel.ClientBase<QuickEditServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetVariableGroups", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse EndGetVariableGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariableGroupsResponse)(base.EndInvoke("GetVariableGroups", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCopyVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CopyVariables", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesResponse EndCopyVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.CopyVariablesResponse)(base.EndInvoke("CopyVariables", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteVariables", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse EndDeleteVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.DeleteVariablesResponse)(base.EndInvoke("DeleteVariables", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("CreateVariableGroupCopy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateVariableGroupCopy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateVariableGroupCopy", _args, result);
            }
            
            public System.IAsyncResult BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("RestoreVariableGroupCopy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndRestoreVariableGroupCopy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("RestoreVariableGroupCopy", _args, result);
            }
            
            public System.IAsyncResult BeginGetVariables(CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetVariables", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse EndGetVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.GetVariablesResponse)(base.EndInvoke("GetVariables", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveVariableGroups(CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveVariableGroups", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse EndSaveVariableGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.SaveVariableGroupsResponse)(base.EndInvoke("SaveVariableGroups", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateVariable(CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateVariable", _args, callback, asyncState);
                return _result;
            }
            
            public CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse EndUpdateVariable(System.IAsyncResult result) {
                object[] _args = new object[0];
                CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse _result = ((CymeVik.Silverlight.Client.QuickEditServiceReference.UpdateVariableResponse)(base.EndInvoke("UpdateVariable", _args, result)));
                return _result;
            }
        }
    }
}
