namespace CymeVik.Silverlight.Client.FileUploadServiceReference {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="FileUploadServiceReference.FileUploadService")]
    public interface FileUploadService {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:FileUploadService/AddBlock", ReplyAction="urn:FileUploadService/AddBlockResponse")]
        System.IAsyncResult BeginAddBlock(string handle, byte[] buffer, System.AsyncCallback callback, object asyncState);
        
        void EndAddBlock(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:FileUploadService/CancelUpload", ReplyAction="urn:FileUploadService/CancelUploadResponse")]
        System.IAsyncResult BeginCancelUpload(string handle, System.AsyncCallback callback, object asyncState);
        
        void EndCancelUpload(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:FileUploadService/Complete", ReplyAction="urn:FileUploadService/CompleteResponse")]
        System.IAsyncResult BeginComplete(string handle, System.AsyncCallback callback, object asyncState);
        
        void EndComplete(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "urn:FileUploadService/DeleteDocument", ReplyAction = "urn:FileUploadService/DeleteDocumentResponse")]
        System.IAsyncResult BeginDeleteDocument(string handle, System.AsyncCallback callback, object asyncState);

        void EndDeleteDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:FileUploadService/GetDocumentInfo", ReplyAction="urn:FileUploadService/GetDocumentInfoResponse")]
        System.IAsyncResult BeginGetDocumentInfo(string handle, System.AsyncCallback callback, object asyncState);
        
        BinaryDocumentInfo EndGetDocumentInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:FileUploadService/StartUpload", ReplyAction="urn:FileUploadService/StartUploadResponse")]
        System.IAsyncResult BeginStartUpload(string handle, string fileName, System.AsyncCallback callback, object asyncState);
        
        void EndStartUpload(System.IAsyncResult result);
    }
}
