/*
 * Shows a file picker when there is no file yet, or an attached document when there is one, as a
 * download link or a plain label, with an optional delete button. The document's metadata lives in
 * a BinaryDocumentInfo. The DocumentInfo setter copies its ids and file name into ViewState, and
 * the getter rebuilds the object from there on a later request. During Load, a posted file sets
 * the file name and stream and raises FileUploaded. The delete button calls Delete on the document
 * info and then raises Delete. OnPreRender decides which child controls are visible from the file
 * name, AllowDownload, AllowDelete and whether the document id is nonzero.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Documents;
using CymeVik.Business.Extensions;
using CymeVik.Common.Core.Applications;
using CymeVik.Data;
using CymeVik.Data.Extensions.Entities;
using CymeVik.Data.Value;
using CymeVik.ObjectModel;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.ASPNET.SessionState;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Navigation.Pages.Documents;
using CymeVik.Web.UI.Navigation.Pages.Projects.Home;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    /// <summary>
    /// INamingContainer gives the child controls IDs that are unique within this control, so
    /// several uploaders can sit on one page.
    /// </summary>
    public class FileUpload : WebControl, INamingContainer
    {
        DeleteButton _deleteButton;
        /// <summary>
        /// Null until DocumentInfo is first read or assigned in a request; after that it is the
        /// single instance that all members read and change.
        /// </summary>
        BinaryDocumentInfo _documentInfo;
        CymeVik.Web.UI.Controls.Buttons.LinkButton _downloadLink;
        System.Web.UI.WebControls.FileUpload _fileUpload;
        Label _label;

        public event EventHandler<EventArgs> Delete;

        public event EventHandler<EventArgs> FileUploaded;

        public bool AllowDownload {
            get; set;
        }
        public bool AllowDelete {
            get; set;
        }
        /// <summary>
        /// ViewState holds only the ids and file name, so after a postback the rebuilt object has
        /// no Stream.
        /// </summary>
        public BinaryDocumentInfo DocumentInfo
        {
            get
            {
                EnsureChildControls();
                if (_documentInfo == null)
                {
                    // Prepopulate from ViewState
                    int? documentId = (int?) ViewState["DocumentId"];
                    // A stored DocumentId decides whether the object is rebuilt from ViewState. If
                    // nothing was stored, an empty BinaryDocumentInfo is used, so the getter never
                    // returns null.
                    if (documentId != null)
                    {
                        var filename = (string) ViewState["DocumentFileName"];
                        _documentInfo = new BinaryDocumentInfo(documentId.Value, filename);
                        _documentInfo.FileDefinitionId = (int?) ViewState["DocumentFileDefinitionId"];
                        _documentInfo.EncounterId = (int?) ViewState["DocumentEncounterId"];
                        _documentInfo.ProjectId = (int?) ViewState["DocumentProjectId"];
                        _documentInfo.SubjectId = (int?) ViewState["DocumentSubjectId"];
                        _documentInfo.VariableId = (int?) ViewState["DocumentVariableId"];
                    }
                    else
                    {
                        _documentInfo = new BinaryDocumentInfo();
                    }
                }
                return _documentInfo;
            }
            set
            {
                EnsureChildControls();
                // Assigning null stores an empty info object instead, which keeps the getter from
                // ever returning null.
                if (value == null){
                    _documentInfo = new BinaryDocumentInfo();
                }else {
                    _documentInfo = value;
                }
                // Every field is written on each assignment, nulls included, so values from an
                // earlier document are overwritten.
                ViewState["DocumentId"] = _documentInfo.DocumentId;
                ViewState["DocumentFileName"] = _documentInfo.FileName;
                ViewState["DocumentFileDefinitionId"] = _documentInfo.FileDefinitionId;
                ViewState["DocumentEncounterId"] = _documentInfo.EncounterId;
                ViewState["DocumentProjectId"] = _documentInfo.ProjectId;
                ViewState["DocumentSubjectId"] = _documentInfo.SubjectId;
                ViewState["DocumentVariableId"] = _documentInfo.VariableId;
            }
        }

        public FileUpload() {
            AllowDelete = true;
            AllowDownload = true;
        }

        protected override void CreateChildControls() {
            base.CreateChildControls();

            // Children are added in their render order: picker, download link, label, delete
            // button.
            _fileUpload = new System.Web.UI.WebControls.FileUpload();
            Controls.Add(_fileUpload);

            _downloadLink = new CymeVik.Web.UI.Controls.Buttons.LinkButton();
            Controls.Add(_downloadLink);

            _label = new Label();
            Controls.Add(_label);

            _deleteButton = new DeleteButton();
            _deleteButton.Resolution = ImageResolution.sixteen;
            // The click handler is attached when the button is created, so the click event can be
            // raised for it on postback.
            _deleteButton.Click += DeleteButton_Click;
            Controls.Add(_deleteButton);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Makes sure the picker exists before its posted file is checked.
            EnsureChildControls();
            
            // This runs during Load, which comes before postback control events, so FileUploaded
            // is raised before any delete click in the same request.
            if (_fileUpload.HasFile)
            {
                OnFileUploaded();
            }
        }

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);

            // The URL is built even when the document id is 0, but the link is shown only when a
            // download is possible.
            _downloadLink.NavigateUrl = PageLinks.Documents.Download.UrlCreator(DocumentInfo.DocumentId, true).Create();
            _label.Text = DocumentInfo.FileName;
            _downloadLink.Text = DocumentInfo.FileName;
            _deleteButton.Entity = DocumentInfo.FileName;

            // Example: a file "scan.pdf" was just uploaded but has id 0. Then hasFile is true and
            // couldDownload is false, so the picker and link are hidden, the label shows the name,
            // and the delete button appears when AllowDelete is set.
            var couldDownload = AllowDownload && DocumentInfo.DocumentId != 0;
            var hasFile = !string.IsNullOrEmpty(DocumentInfo.FileName);
            _fileUpload.Visible = !hasFile;
            _label.Visible = hasFile && !couldDownload;
            _downloadLink.Visible = hasFile && couldDownload;
            _deleteButton.Visible = hasFile && AllowDelete;

            _deleteButton.Entity = DocumentInfo.FileName;
            _deleteButton.DataBind();
        }


        void OnFileUploaded() {
            // Only the cached object is changed here. ViewState keeps its earlier file name unless
            // DocumentInfo is assigned again.
            DocumentInfo.FileName = _fileUpload.FileName;
            DocumentInfo.Stream = _fileUpload.PostedFile.InputStream;
            if (FileUploaded != null) {
                FileUploaded(this, EventArgs.Empty);
            }
        }

        void DeleteButton_Click(object sender, EventArgs e) {
            // The document is deleted before subscribers are notified, so Delete handlers see the
            // state after deletion.
            DocumentInfo.Delete();
            if(Delete != null){
                Delete(this, EventArgs.Empty);
            }
        }
    }
}
