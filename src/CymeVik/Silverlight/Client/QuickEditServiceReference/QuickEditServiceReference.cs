namespace CymeVik.Silverlight.Client.QuickEditServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariableType", Namespace="http://tempuri.org/")]
    public enum SLCVariableType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RadioButtonHorizontal = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RadioButtonVertical = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DropDownList = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Numeric = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Date = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Text = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Document = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NumericCalculation = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Memo = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Checkbox = 9,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VariableGroupCategory", Namespace="http://tempuri.org/")]
    public enum VariableGroupCategory : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Subject = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProjectSubject = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Interval = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Project = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotSet = 5,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RequiredType", Namespace="http://tempuri.org/")]
    public enum RequiredType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotSet = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        No = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes_ValueCanBeNull = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes_ValueCanNOTBeNull = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="QuickEditServiceReference.QuickEditServiceSoap")]
    public interface QuickEditServiceSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (GetVariableGroupsRequest) of message GetVariableGroupsRequest does not match the default value (GetVariableGroups)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetVariableGroups", ReplyAction="*")]
        System.IAsyncResult BeginGetVariableGroups(GetVariableGroupsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVariableGroupsResponse EndGetVariableGroups(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (CopyVariablesRequest) of message CopyVariablesRequest does not match the default value (CopyVariables)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CopyVariables", ReplyAction="*")]
        System.IAsyncResult BeginCopyVariables(CopyVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        CopyVariablesResponse EndCopyVariables(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (DeleteVariablesRequest) of message DeleteVariablesRequest does not match the default value (DeleteVariables)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteVariables", ReplyAction="*")]
        System.IAsyncResult BeginDeleteVariables(DeleteVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteVariablesResponse EndDeleteVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CreateVariableGroupCopy", ReplyAction="*")]
        System.IAsyncResult BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndCreateVariableGroupCopy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/RestoreVariableGroupCopy", ReplyAction="*")]
        System.IAsyncResult BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndRestoreVariableGroupCopy(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVariablesRequest) of message GetVariablesRequest does not match the default value (GetVariables)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetVariables", ReplyAction="*")]
        System.IAsyncResult BeginGetVariables(GetVariablesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVariablesResponse EndGetVariables(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SaveVariableGroupsRequest) of message SaveVariableGroupsRequest does not match the default value (SaveVariableGroups)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveVariableGroups", ReplyAction="*")]
        System.IAsyncResult BeginSaveVariableGroups(SaveVariableGroupsRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveVariableGroupsResponse EndSaveVariableGroups(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateVariableRequest) of message UpdateVariableRequest does not match the default value (UpdateVariable)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/UpdateVariable", ReplyAction="*")]
        System.IAsyncResult BeginUpdateVariable(UpdateVariableRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateVariableResponse EndUpdateVariable(System.IAsyncResult result);
    }
}
