namespace CymeVik.Silverlight.Client.SilverlightClientServiceReference {

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="SilverlightClientServiceReference.SilverlightClientService")]
    public interface SilverlightClientService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/GetVariableGroups", ReplyAction="urn:SilverlightClientService/GetVariableGroupsResponse")]
        System.IAsyncResult BeginGetVariableGroups(int customerId, System.Nullable<int> projectId, CymeVik.Silverlight.Client.SilverlightClientServiceReference.VariableGroupCategory category, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> EndGetVariableGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/CopyVariables", ReplyAction="urn:SilverlightClientService/CopyVariablesResponse")]
        System.IAsyncResult BeginCopyVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState);

        void EndCopyVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/DeleteVariables", ReplyAction="urn:SilverlightClientService/DeleteVariablesResponse")]
        System.IAsyncResult BeginDeleteVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState);
        
        SLCException EndDeleteVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/CreateVariableGroupCopy", ReplyAction="urn:SilverlightClientService/CreateVariableGroupCopyResponse")]
        System.IAsyncResult BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndCreateVariableGroupCopy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/RestoreVariableGroupCopy", ReplyAction="urn:SilverlightClientService/RestoreVariableGroupCopyResponse")]
        System.IAsyncResult BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState);
        
        void EndRestoreVariableGroupCopy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/GetVariables", ReplyAction="urn:SilverlightClientService/GetVariablesResponse")]
        System.IAsyncResult BeginGetVariables(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLCVariable> EndGetVariables(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/SaveVariableGroups", ReplyAction="urn:SilverlightClientService/SaveVariableGroupsResponse")]
        System.IAsyncResult BeginSaveVariableGroups(System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups, System.AsyncCallback callback, object asyncState);
        
        SLCException EndSaveVariableGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SilverlightClientService/UpdateVariable", ReplyAction="urn:SilverlightClientService/UpdateVariableResponse")]
        System.IAsyncResult BeginUpdateVariable(CymeVik.Silverlight.Client.SilverlightClientServiceReference.SLCVariable slcVariable, System.AsyncCallback callback, object asyncState);
        
        CymeVik.Silverlight.Client.SilverlightClientServiceReference.SLCUpdateVariableException EndUpdateVariable(System.IAsyncResult result);
    }
}
