namespace CymeVik.Silverlight.Client.FileUploadServiceReference {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FileUploadServiceClient : System.ServiceModel.ClientBase<FileUploadService>, FileUploadService {
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginAddBlockDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndAddBlockDelegate;
        
        private System.Threading.SendOrPostCallback onAddBlockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginCancelUploadDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndCancelUploadDelegate;
        
        private System.Threading.SendOrPostCallback onCancelUploadCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginCompleteDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndCompleteDelegate;
        
        private System.Threading.SendOrPostCallback onCompleteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginDeleteDocumentDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndDeleteDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginGetDocumentInfoDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndGetDocumentInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetDocumentInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginStartUploadDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndStartUploadDelegate;
        
        private System.Threading.SendOrPostCallback onStartUploadCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<FileUploadService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public FileUploadServiceClient() {
        }
        
        public FileUploadServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileUploadServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileUploadServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileUploadServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieConta" +
                            "inerBindingElement.");
                }
            }
        }
        
        /// <summary>
        /// occurs when the asynchronous operation AddBlock has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddBlockCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation CancelUpload has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CancelUploadCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation Complete has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CompleteCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation DeleteDocument has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteDocumentCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation GetDocumentInfo has completed.
        /// </summary>
        public event System.EventHandler<GetDocumentInfoCompletedEventArgs> GetDocumentInfoCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation StartUpload has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StartUploadCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation Open has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        /// <summary>
        /// occurs when the asynchronous operation Close has completed.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginAddBlock(string handle, byte[] buffer, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddBlock(handle, buffer, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void FileUploadService.EndAddBlock(System.IAsyncResult result) {
            base.Channel.EndAddBlock(result);
        }
        
        private System.IAsyncResult OnBeginAddBlock(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            byte[] buffer = ((byte[])(inValues[1]));
            return ((FileUploadService)(this)).BeginAddBlock(handle, buffer, callback, asyncState);
        }
        
        private object[] OnEndAddBlock(System.IAsyncResult result) {
            ((FileUploadService)(this)).EndAddBlock(result);
            return null;
        }
        
        private void OnAddBlockCompleted(object state) {
            if ((this.AddBlockCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddBlockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to AddBlock.
        /// </summary>
        public void AddBlockAsync(string handle, byte[] buffer) {
            this.AddBlockAsync(handle, buffer, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to AddBlock.
        /// </summary>
        public void AddBlockAsync(string handle, byte[] buffer, object userState) {
            if ((this.onBeginAddBlockDelegate == null)) {
                this.onBeginAddBlockDelegate = new BeginOperationDelegate(this.OnBeginAddBlock);
            }
            if ((this.onEndAddBlockDelegate == null)) {
                this.onEndAddBlockDelegate = new EndOperationDelegate(this.OnEndAddBlock);
            }
            if ((this.onAddBlockCompletedDelegate == null)) {
                this.onAddBlockCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddBlockCompleted);
            }
            base.InvokeAsync(this.onBeginAddBlockDelegate, new object[] {
                        handle,
                        buffer}, this.onEndAddBlockDelegate, this.onAddBlockCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginCancelUpload(string handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCancelUpload(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void FileUploadService.EndCancelUpload(System.IAsyncResult result) {
            base.Channel.EndCancelUpload(result);
        }
        
        private System.IAsyncResult OnBeginCancelUpload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            return ((FileUploadService)(this)).BeginCancelUpload(handle, callback, asyncState);
        }
        
        private object[] OnEndCancelUpload(System.IAsyncResult result) {
            ((FileUploadService)(this)).EndCancelUpload(result);
            return null;
        }
        
        private void OnCancelUploadCompleted(object state) {
            if ((this.CancelUploadCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CancelUploadCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to CancelUpload.
        /// </summary>
        public void CancelUploadAsync(string handle) {
            this.CancelUploadAsync(handle, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to CancelUpload.
        /// </summary>
        public void CancelUploadAsync(string handle, object userState) {
            if ((this.onBeginCancelUploadDelegate == null)) {
                this.onBeginCancelUploadDelegate = new BeginOperationDelegate(this.OnBeginCancelUpload);
            }
            if ((this.onEndCancelUploadDelegate == null)) {
                this.onEndCancelUploadDelegate = new EndOperationDelegate(this.OnEndCancelUpload);
            }
            if ((this.onCancelUploadCompletedDelegate == null)) {
                this.onCancelUploadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancelUploadCompleted);
            }
            base.InvokeAsync(this.onBeginCancelUploadDelegate, new object[] {
                        handle}, this.onEndCancelUploadDelegate, this.onCancelUploadCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginComplete(string handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginComplete(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void FileUploadService.EndComplete(System.IAsyncResult result) {
            base.Channel.EndComplete(result);
        }
        
        private System.IAsyncResult OnBeginComplete(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            return ((FileUploadService)(this)).BeginComplete(handle, callback, asyncState);
        }
        
        private object[] OnEndComplete(System.IAsyncResult result) {
            ((FileUploadService)(this)).EndComplete(result);
            return null;
        }
        
        private void OnCompleteCompleted(object state) {
            if ((this.CompleteCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CompleteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to Complete.
        /// </summary>
        public void CompleteAsync(string handle) {
            this.CompleteAsync(handle, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to Complete.
        /// </summary>
        public void CompleteAsync(string handle, object userState) {
            if ((this.onBeginCompleteDelegate == null)) {
                this.onBeginCompleteDelegate = new BeginOperationDelegate(this.OnBeginComplete);
            }
            if ((this.onEndCompleteDelegate == null)) {
                this.onEndCompleteDelegate = new EndOperationDelegate(this.OnEndComplete);
            }
            if ((this.onCompleteCompletedDelegate == null)) {
                this.onCompleteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCompleteCompleted);
            }
            base.InvokeAsync(this.onBeginCompleteDelegate, new object[] {
                        handle}, this.onEndCompleteDelegate, this.onCompleteCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginDeleteDocument(string handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDocument(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void FileUploadService.EndDeleteDocument(System.IAsyncResult result) {
            base.Channel.EndDeleteDocument(result);
        }
        
        private System.IAsyncResult OnBeginDeleteDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            return ((FileUploadService)(this)).BeginDeleteDocument(handle, callback, asyncState);
        }
        
        private object[] OnEndDeleteDocument(System.IAsyncResult result) {
            ((FileUploadService)(this)).EndDeleteDocument(result);
            return null;
        }
        
        private void OnDeleteDocumentCompleted(object state) {
            if ((this.DeleteDocumentCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteDocumentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to DeleteDocument.
        /// </summary>
        public void DeleteDocumentAsync(string handle) {
            this.DeleteDocumentAsync(handle, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to DeleteDocument.
        /// </summary>
        public void DeleteDocumentAsync(string handle, object userState) {
            if ((this.onBeginDeleteDocumentDelegate == null)) {
                this.onBeginDeleteDocumentDelegate = new BeginOperationDelegate(this.OnBeginDeleteDocument);
            }
            if ((this.onEndDeleteDocumentDelegate == null)) {
                this.onEndDeleteDocumentDelegate = new EndOperationDelegate(this.OnEndDeleteDocument);
            }
            if ((this.onDeleteDocumentCompletedDelegate == null)) {
                this.onDeleteDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteDocumentDelegate, new object[] {
                        handle}, this.onEndDeleteDocumentDelegate, this.onDeleteDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginGetDocumentInfo(string handle, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDocumentInfo(handle, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BinaryDocumentInfo FileUploadService.EndGetDocumentInfo(System.IAsyncResult result) {
            return base.Channel.EndGetDocumentInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetDocumentInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            return ((FileUploadService)(this)).BeginGetDocumentInfo(handle, callback, asyncState);
        }
        
        private object[] OnEndGetDocumentInfo(System.IAsyncResult result) {
            BinaryDocumentInfo retVal = ((FileUploadService)(this)).EndGetDocumentInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDocumentInfoCompleted(object state) {
            if ((this.GetDocumentInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDocumentInfoCompleted(this, new GetDocumentInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to GetDocumentInfo.
        /// </summary>
        public void GetDocumentInfoAsync(string handle) {
            this.GetDocumentInfoAsync(handle, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to GetDocumentInfo.
        /// </summary>
        public void GetDocumentInfoAsync(string handle, object userState) {
            if ((this.onBeginGetDocumentInfoDelegate == null)) {
                this.onBeginGetDocumentInfoDelegate = new BeginOperationDelegate(this.OnBeginGetDocumentInfo);
            }
            if ((this.onEndGetDocumentInfoDelegate == null)) {
                this.onEndGetDocumentInfoDelegate = new EndOperationDelegate(this.OnEndGetDocumentInfo);
            }
            if ((this.onGetDocumentInfoCompletedDelegate == null)) {
                this.onGetDocumentInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDocumentInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetDocumentInfoDelegate, new object[] {
                        handle}, this.onEndGetDocumentInfoDelegate, this.onGetDocumentInfoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult FileUploadService.BeginStartUpload(string handle, string fileName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartUpload(handle, fileName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void FileUploadService.EndStartUpload(System.IAsyncResult result) {
            base.Channel.EndStartUpload(result);
        }
        
        private System.IAsyncResult OnBeginStartUpload(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string handle = ((string)(inValues[0]));
            string fileName = ((string)(inValues[1]));
            return ((FileUploadService)(this)).BeginStartUpload(handle, fileName, callback, asyncState);
        }
        
        private object[] OnEndStartUpload(System.IAsyncResult result) {
            ((FileUploadService)(this)).EndStartUpload(result);
            return null;
        }
        
        private void OnStartUploadCompleted(object state) {
            if ((this.StartUploadCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.StartUploadCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to StartUpload.
        /// </summary>
        public void StartUploadAsync(string handle, string fileName) {
            this.StartUploadAsync(handle, fileName, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to StartUpload.
        /// </summary>
        public void StartUploadAsync(string handle, string fileName, object userState) {
            if ((this.onBeginStartUploadDelegate == null)) {
                this.onBeginStartUploadDelegate = new BeginOperationDelegate(this.OnBeginStartUpload);
            }
            if ((this.onEndStartUploadDelegate == null)) {
                this.onEndStartUploadDelegate = new EndOperationDelegate(this.OnEndStartUpload);
            }
            if ((this.onStartUploadCompletedDelegate == null)) {
                this.onStartUploadCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartUploadCompleted);
            }
            base.InvokeAsync(this.onBeginStartUploadDelegate, new object[] {
                        handle,
                        fileName}, this.onEndStartUploadDelegate, this.onStartUploadCompletedDelegate, userState);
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
        
        /// <summary>
        /// Begins an asynchronous operation to Open.
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to Open.
        /// </summary>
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
        
        /// <summary>
        /// Begins an asynchronous operation to Close.
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to Close.
        /// </summary>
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
        
        protected override FileUploadService CreateChannel() {
            return new FileUploadServiceClientChannel(this);
        }
        
        private class FileUploadServiceClientChannel : ChannelBase<FileUploadService>, FileUploadService {
            
            public FileUploadServiceClientChannel(System.ServiceModel.ClientBase<FileUploadService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginAddBlock(string handle, byte[] buffer, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = handle;
                _args[1] = buffer;
                System.IAsyncResult _result = base.BeginInvoke("AddBlock", _args, callback, asyncState);
                return _result;
            }
            
            public void EndAddBlock(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AddBlock", _args, result);
            }
            
            public System.IAsyncResult BeginCancelUpload(string handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("CancelUpload", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCancelUpload(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CancelUpload", _args, result);
            }
            
            public System.IAsyncResult BeginComplete(string handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("Complete", _args, callback, asyncState);
                return _result;
            }
            
            public void EndComplete(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Complete", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteDocument(string handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("DeleteDocument", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteDocument", _args, result);
            }
            
            public System.IAsyncResult BeginGetDocumentInfo(string handle, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = handle;
                System.IAsyncResult _result = base.BeginInvoke("GetDocumentInfo", _args, callback, asyncState);
                return _result;
            }
            
            public BinaryDocumentInfo EndGetDocumentInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                BinaryDocumentInfo _result = ((BinaryDocumentInfo)(base.EndInvoke("GetDocumentInfo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginStartUpload(string handle, string fileName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = handle;
                _args[1] = fileName;
                System.IAsyncResult _result = base.BeginInvoke("StartUpload", _args, callback, asyncState);
                return _result;
            }
            
            public void EndStartUpload(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("StartUpload", _args, result);
            }
        }
    }
}
