namespace CymeVik.Silverlight.Client.SilverlightClientServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SilverlightClientServiceClient : System.ServiceModel.ClientBase<SilverlightClientService>, SilverlightClientService {
        
        private BeginOperationDelegate onBeginGetVariableGroupsDelegate;
        
        private EndOperationDelegate onEndGetVariableGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVariableGroupsCompletedDelegate;
        
        private BeginOperationDelegate onBeginCopyVariablesDelegate;
        
        private EndOperationDelegate onEndCopyVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onCopyVariablesCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteVariablesDelegate;
        
        private EndOperationDelegate onEndDeleteVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteVariablesCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateVariableGroupCopyDelegate;
        
        private EndOperationDelegate onEndCreateVariableGroupCopyDelegate;
        
        private System.Threading.SendOrPostCallback onCreateVariableGroupCopyCompletedDelegate;
        
        private BeginOperationDelegate onBeginRestoreVariableGroupCopyDelegate;
        
        private EndOperationDelegate onEndRestoreVariableGroupCopyDelegate;
        
        private System.Threading.SendOrPostCallback onRestoreVariableGroupCopyCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVariablesDelegate;
        
        private EndOperationDelegate onEndGetVariablesDelegate;
        
        private System.Threading.SendOrPostCallback onGetVariablesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSaveVariableGroupsDelegate;
        
        private EndOperationDelegate onEndSaveVariableGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveVariableGroupsCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateVariableDelegate;
        
        private EndOperationDelegate onEndUpdateVariableDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateVariableCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public SilverlightClientServiceClient() {
        }
        
        public SilverlightClientServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SilverlightClientServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SilverlightClientServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SilverlightClientServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an" +
                            " HttpCookieContainerBindingElement.");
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

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginGetVariableGroups(int customerId, System.Nullable<int> projectId, VariableGroupCategory category, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVariableGroups(customerId, projectId, category, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> SilverlightClientService.EndGetVariableGroups(System.IAsyncResult result) {
            return base.Channel.EndGetVariableGroups(result);
        }
        
        private System.IAsyncResult OnBeginGetVariableGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int customerId = ((int)(inValues[0]));
            System.Nullable<int> projectId = ((System.Nullable<int>)(inValues[1]));
            VariableGroupCategory category = ((VariableGroupCategory)(inValues[2]));
            return ((SilverlightClientService)(this)).BeginGetVariableGroups(customerId, projectId, category, callback, asyncState);
        }
        
        private object[] OnEndGetVariableGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> retVal = ((SilverlightClientService)(this)).EndGetVariableGroups(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVariableGroupsCompleted(object state) {
            if ((this.GetVariableGroupsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVariableGroupsCompleted(this, new GetVariableGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVariableGroupsAsync(int customerId, System.Nullable<int> projectId, VariableGroupCategory category) {
            this.GetVariableGroupsAsync(customerId, projectId, category, null);
        }
        
        public void GetVariableGroupsAsync(int customerId, System.Nullable<int> projectId, VariableGroupCategory category, object userState) {
            if ((this.onBeginGetVariableGroupsDelegate == null)) {
                this.onBeginGetVariableGroupsDelegate = new BeginOperationDelegate(this.OnBeginGetVariableGroups);
            }
            if ((this.onEndGetVariableGroupsDelegate == null)) {
                this.onEndGetVariableGroupsDelegate = new EndOperationDelegate(this.OnEndGetVariableGroups);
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
        System.IAsyncResult SilverlightClientService.BeginCopyVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCopyVariables(variables, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SilverlightClientService.EndCopyVariables(System.IAsyncResult result) {
            base.Channel.EndCopyVariables(result);
        }
        
        private System.IAsyncResult OnBeginCopyVariables(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables = ((System.Collections.ObjectModel.ObservableCollection<SLCVariable>)(inValues[0]));
            return ((SilverlightClientService)(this)).BeginCopyVariables(variables, callback, asyncState);
        }
        
        private object[] OnEndCopyVariables(System.IAsyncResult result) {
            ((SilverlightClientService)(this)).EndCopyVariables(result);
            return null;
        }
        
        private void OnCopyVariablesCompleted(object state) {
            if ((this.CopyVariablesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CopyVariablesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CopyVariablesAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables) {
            this.CopyVariablesAsync(variables, null);
        }
        
        public void CopyVariablesAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, object userState) {
            if ((this.onBeginCopyVariablesDelegate == null)) {
                this.onBeginCopyVariablesDelegate = new BeginOperationDelegate(this.OnBeginCopyVariables);
            }
            if ((this.onEndCopyVariablesDelegate == null)) {
                this.onEndCopyVariablesDelegate = new EndOperationDelegate(this.OnEndCopyVariables);
            }
            if ((this.onCopyVariablesCompletedDelegate == null)) {
                this.onCopyVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginCopyVariablesDelegate, new object[] {
                        variables}, this.onEndCopyVariablesDelegate, this.onCopyVariablesCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginDeleteVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteVariables(variables, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SLCException SilverlightClientService.EndDeleteVariables(System.IAsyncResult result) {
            return base.Channel.EndDeleteVariables(result);
        }
        
        private System.IAsyncResult OnBeginDeleteVariables(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables = ((System.Collections.ObjectModel.ObservableCollection<SLCVariable>)(inValues[0]));
            return ((SilverlightClientService)(this)).BeginDeleteVariables(variables, callback, asyncState);
        }
        
        private object[] OnEndDeleteVariables(System.IAsyncResult result) {
            SLCException retVal = ((SilverlightClientService)(this)).EndDeleteVariables(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteVariablesCompleted(object state) {
            if ((this.DeleteVariablesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteVariablesCompleted(this, new DeleteVariablesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteVariablesAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables) {
            this.DeleteVariablesAsync(variables, null);
        }
        
        public void DeleteVariablesAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, object userState) {
            if ((this.onBeginDeleteVariablesDelegate == null)) {
                this.onBeginDeleteVariablesDelegate = new BeginOperationDelegate(this.OnBeginDeleteVariables);
            }
            if ((this.onEndDeleteVariablesDelegate == null)) {
                this.onEndDeleteVariablesDelegate = new EndOperationDelegate(this.OnEndDeleteVariables);
            }
            if ((this.onDeleteVariablesCompletedDelegate == null)) {
                this.onDeleteVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteVariablesDelegate, new object[] {
                        variables}, this.onEndDeleteVariablesDelegate, this.onDeleteVariablesCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginCreateVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateVariableGroupCopy(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SilverlightClientService.EndCreateVariableGroupCopy(System.IAsyncResult result) {
            base.Channel.EndCreateVariableGroupCopy(result);
        }
        
        private System.IAsyncResult OnBeginCreateVariableGroupCopy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SilverlightClientService)(this)).BeginCreateVariableGroupCopy(callback, asyncState);
        }
        
        private object[] OnEndCreateVariableGroupCopy(System.IAsyncResult result) {
            ((SilverlightClientService)(this)).EndCreateVariableGroupCopy(result);
            return null;
        }
        
        private void OnCreateVariableGroupCopyCompleted(object state) {
            if ((this.CreateVariableGroupCopyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateVariableGroupCopyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateVariableGroupCopyAsync() {
            this.CreateVariableGroupCopyAsync(null);
        }
        
        public void CreateVariableGroupCopyAsync(object userState) {
            if ((this.onBeginCreateVariableGroupCopyDelegate == null)) {
                this.onBeginCreateVariableGroupCopyDelegate = new BeginOperationDelegate(this.OnBeginCreateVariableGroupCopy);
            }
            if ((this.onEndCreateVariableGroupCopyDelegate == null)) {
                this.onEndCreateVariableGroupCopyDelegate = new EndOperationDelegate(this.OnEndCreateVariableGroupCopy);
            }
            if ((this.onCreateVariableGroupCopyCompletedDelegate == null)) {
                this.onCreateVariableGroupCopyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateVariableGroupCopyCompleted);
            }
            base.InvokeAsync(this.onBeginCreateVariableGroupCopyDelegate, null, this.onEndCreateVariableGroupCopyDelegate, this.onCreateVariableGroupCopyCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginRestoreVariableGroupCopy(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestoreVariableGroupCopy(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SilverlightClientService.EndRestoreVariableGroupCopy(System.IAsyncResult result) {
            base.Channel.EndRestoreVariableGroupCopy(result);
        }
        
        private System.IAsyncResult OnBeginRestoreVariableGroupCopy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SilverlightClientService)(this)).BeginRestoreVariableGroupCopy(callback, asyncState);
        }
        
        private object[] OnEndRestoreVariableGroupCopy(System.IAsyncResult result) {
            ((SilverlightClientService)(this)).EndRestoreVariableGroupCopy(result);
            return null;
        }
        
        private void OnRestoreVariableGroupCopyCompleted(object state) {
            if ((this.RestoreVariableGroupCopyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestoreVariableGroupCopyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RestoreVariableGroupCopyAsync() {
            this.RestoreVariableGroupCopyAsync(null);
        }
        
        public void RestoreVariableGroupCopyAsync(object userState) {
            if ((this.onBeginRestoreVariableGroupCopyDelegate == null)) {
                this.onBeginRestoreVariableGroupCopyDelegate = new BeginOperationDelegate(this.OnBeginRestoreVariableGroupCopy);
            }
            if ((this.onEndRestoreVariableGroupCopyDelegate == null)) {
                this.onEndRestoreVariableGroupCopyDelegate = new EndOperationDelegate(this.OnEndRestoreVariableGroupCopy);
            }
            if ((this.onRestoreVariableGroupCopyCompletedDelegate == null)) {
                this.onRestoreVariableGroupCopyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestoreVariableGroupCopyCompleted);
            }
            base.InvokeAsync(this.onBeginRestoreVariableGroupCopyDelegate, null, this.onEndRestoreVariableGroupCopyDelegate, this.onRestoreVariableGroupCopyCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginGetVariables(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVariables(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLCVariable> SilverlightClientService.EndGetVariables(System.IAsyncResult result) {
            return base.Channel.EndGetVariables(result);
        }
        
        private System.IAsyncResult OnBeginGetVariables(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SilverlightClientService)(this)).BeginGetVariables(callback, asyncState);
        }
        
        private object[] OnEndGetVariables(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLCVariable> retVal = ((SilverlightClientService)(this)).EndGetVariables(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVariablesCompleted(object state) {
            if ((this.GetVariablesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVariablesCompleted(this, new GetVariablesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVariablesAsync() {
            this.GetVariablesAsync(null);
        }
        
        public void GetVariablesAsync(object userState) {
            if ((this.onBeginGetVariablesDelegate == null)) {
                this.onBeginGetVariablesDelegate = new BeginOperationDelegate(this.OnBeginGetVariables);
            }
            if ((this.onEndGetVariablesDelegate == null)) {
                this.onEndGetVariablesDelegate = new EndOperationDelegate(this.OnEndGetVariables);
            }
            if ((this.onGetVariablesCompletedDelegate == null)) {
                this.onGetVariablesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVariablesCompleted);
            }
            base.InvokeAsync(this.onBeginGetVariablesDelegate, null, this.onEndGetVariablesDelegate, this.onGetVariablesCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginSaveVariableGroups(System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveVariableGroups(variableGroups, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SLCException SilverlightClientService.EndSaveVariableGroups(System.IAsyncResult result) {
            return base.Channel.EndSaveVariableGroups(result);
        }
        
        private System.IAsyncResult OnBeginSaveVariableGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups = ((System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup>)(inValues[0]));
            return ((SilverlightClientService)(this)).BeginSaveVariableGroups(variableGroups, callback, asyncState);
        }
        
        private object[] OnEndSaveVariableGroups(System.IAsyncResult result) {
            SLCException retVal = ((SilverlightClientService)(this)).EndSaveVariableGroups(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveVariableGroupsCompleted(object state) {
            if ((this.SaveVariableGroupsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveVariableGroupsCompleted(this, new SaveVariableGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveVariableGroupsAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups) {
            this.SaveVariableGroupsAsync(variableGroups, null);
        }
        
        public void SaveVariableGroupsAsync(System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups, object userState) {
            if ((this.onBeginSaveVariableGroupsDelegate == null)) {
                this.onBeginSaveVariableGroupsDelegate = new BeginOperationDelegate(this.OnBeginSaveVariableGroups);
            }
            if ((this.onEndSaveVariableGroupsDelegate == null)) {
                this.onEndSaveVariableGroupsDelegate = new EndOperationDelegate(this.OnEndSaveVariableGroups);
            }
            if ((this.onSaveVariableGroupsCompletedDelegate == null)) {
                this.onSaveVariableGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveVariableGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveVariableGroupsDelegate, new object[] {
                        variableGroups}, this.onEndSaveVariableGroupsDelegate, this.onSaveVariableGroupsCompletedDelegate, userState);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightClientService.BeginUpdateVariable(SLCVariable slcVariable, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateVariable(slcVariable, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SLCUpdateVariableException SilverlightClientService.EndUpdateVariable(System.IAsyncResult result) {
            return base.Channel.EndUpdateVariable(result);
        }
        
        private System.IAsyncResult OnBeginUpdateVariable(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SLCVariable slcVariable = ((SLCVariable)(inValues[0]));
            return ((SilverlightClientService)(this)).BeginUpdateVariable(slcVariable, callback, asyncState);
        }
        
        private object[] OnEndUpdateVariable(System.IAsyncResult result) {
            SLCUpdateVariableException retVal = ((SilverlightClientService)(this)).EndUpdateVariable(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateVariableCompleted(object state) {
            if ((this.UpdateVariableCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateVariableCompleted(this, new UpdateVariableCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateVariableAsync(SLCVariable slcVariable) {
            this.UpdateVariableAsync(slcVariable, null);
        }
        
        public void UpdateVariableAsync(SLCVariable slcVariable, object userState) {
            if ((this.onBeginUpdateVariableDelegate == null)) {
                this.onBeginUpdateVariableDelegate = new BeginOperationDelegate(this.OnBeginUpdateVariable);
            }
            if ((this.onEndUpdateVariableDelegate == null)) {
                this.onEndUpdateVariableDelegate = new EndOperationDelegate(this.OnEndUpdateVariable);
            }
            if ((this.onUpdateVariableCompletedDelegate == null)) {
                this.onUpdateVariableCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateVariableCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateVariableDelegate, new object[] {
                        slcVariable}, this.onEndUpdateVariableDelegate, this.onUpdateVariableCompletedDelegate, userState);
        }

        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override SilverlightClientService CreateChannel() {
            return new SilverlightClientServiceClientChannel(this);
        }
        
        private class SilverlightClientServiceClientChannel : ChannelBase<SilverlightClientService>, SilverlightClientService {
            
            public SilverlightClientServiceClientChannel(System.ServiceModel.ClientBase<SilverlightClientService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetVariableGroups(int customerId, System.Nullable<int> projectId, VariableGroupCategory category, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = customerId;
                _args[1] = projectId;
                _args[2] = category;
                System.IAsyncResult _result = base.BeginInvoke("GetVariableGroups", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> EndGetVariableGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> _result = ((System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup>)(base.EndInvoke("GetVariableGroups", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCopyVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = variables;
                System.IAsyncResult _result = base.BeginInvoke("CopyVariables", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCopyVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CopyVariables", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteVariables(System.Collections.ObjectModel.ObservableCollection<SLCVariable> variables, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = variables;
                System.IAsyncResult _result = base.BeginInvoke("DeleteVariables", _args, callback, asyncState);
                return _result;
            }
            
            public SLCException EndDeleteVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                SLCException _result = ((SLCException)(base.EndInvoke("DeleteVariables", _args, result)));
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
            
            public System.IAsyncResult BeginGetVariables(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetVariables", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLCVariable> EndGetVariables(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLCVariable> _result = ((System.Collections.ObjectModel.ObservableCollection<SLCVariable>)(base.EndInvoke("GetVariables", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveVariableGroups(System.Collections.ObjectModel.ObservableCollection<SLCVariableGroup> variableGroups, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = variableGroups;
                System.IAsyncResult _result = base.BeginInvoke("SaveVariableGroups", _args, callback, asyncState);
                return _result;
            }
            
            public SLCException EndSaveVariableGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                SLCException _result = ((SLCException)(base.EndInvoke("SaveVariableGroups", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateVariable(SLCVariable slcVariable, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = slcVariable;
                System.IAsyncResult _result = base.BeginInvoke("UpdateVariable", _args, callback, asyncState);
                return _result;
            }
            
            public SLCUpdateVariableException EndUpdateVariable(System.IAsyncResult result) {
                object[] _args = new object[0];
                SLCUpdateVariableException _result = ((SLCUpdateVariableException)(base.EndInvoke("UpdateVariable", _args, result)));
                return _result;
            }
        }
    }
}
