/*
 * Wraps a standard file input with a download link, a plain label and a delete button, and keeps
 * the metadata of the bound document across postbacks. The DocumentInfo setter copies the ids and
 * the file name into ViewState. The getter rebuilds the object from those keys on its first access
 * in a later request. During load, a posted file is saved to a temporary file and attached to
 * DocumentInfo before FileUploaded fires. Pre-render then decides which child to show from whether
 * a file name is present, and deleting clears that name and raises Delete.
 */
using System;
using System.Web.Security.AntiXss;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Config;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class FileUpload : WebControl, INamingContainer
	{
		//---------------------------------------------------------------------
		#region Members
		private DeleteButton _deleteButton;
		/// <summary>
		/// Cached for the current request; stays null until the DocumentInfo getter or setter first
		/// runs.
		/// </summary>
		private DataEntryDocument _documentInfo;
		private Buttons.LinkButton _downloadLink;
		private System.Web.UI.WebControls.FileUpload _fileUpload;
		private Label _label;
		#endregion

		//---------------------------------------------------------------------
		// EVENTS
		//---------------------------------------------------------------------
		#region Events
		public event EventHandler<EventArgs> Delete = null;
		public event EventHandler<EventArgs> FileUploaded = null;
		#endregion

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		/// <summary>
		/// Set false to disallow deletion of files.  Defaults to true.
		/// </summary>
		public bool AllowDelete { get; set; }

		/// <summary>
		/// Set false to disallow downloading of files.  Defaults to true.
		/// </summary>
		public bool AllowDownload { get; set; }

		/// <summary>
		/// Indicates whether current input contains a file for upload.
		/// </summary>
		public bool HasFile
		{
			// Returns false while child controls have not been created, because the inner input is
			// still null then.
			get { return _fileUpload?.HasFile ?? false; }
		}

		/// <summary>
		/// Retrieve or set the DocumentInfo for the File being uploaded
		/// </summary>
		public DataEntryDocument DocumentInfo
		{
			get
			{
				EnsureChildControls();

				// Only the first access in a request reads ViewState. Later changes made to the
				// returned object, such as the name and stream set after an upload, are not
				// written back unless the setter is used.
				if(_documentInfo == null)
				{
					int? documentId = (int?)ViewState["DocumentId"];

					// With no stored document id an empty document is returned, so callers never
					// receive null.
					if(documentId != null)
					{
						string documentFileName = (string)ViewState["DocumentFileName"];

						_documentInfo = new DataEntryDocument
										{
											DocumentId = documentId,
											FileName = documentFileName
										};

						_documentInfo.FileDefinitionId = (int?)ViewState["DocumentFileDefinitionId"];
						_documentInfo.EncounterId = (int?)ViewState["DocumentEncounterId"];

						int? projectId = (int?)ViewState["DocumentProjectId"];

						// The single stored subject id goes to the project subject when a project
						// id was stored, and to the plain subject otherwise. For example, project
						// 5 and subject 9 are rebuilt as ProjectSubjectProjectId 5 and
						// ProjectSubjectSubjectId 9.
						if(projectId == null)
						{
							_documentInfo.SubjectSubjectId = (int?)ViewState["DocumentSubjectId"];
						}
						else
						{
							_documentInfo.ProjectSubjectProjectId = projectId;
							_documentInfo.ProjectSubjectSubjectId = (int?)ViewState["DocumentSubjectId"];
						}

						_documentInfo.VariableId = (int?)ViewState["DocumentVariableId"];
					}
					else
					{
						_documentInfo = new DataEntryDocument();
					}
				}

				return _documentInfo;
			}
			set
			{
				EnsureChildControls();

				// Null is replaced by an empty document, so the getter never returns null.
				if(value == null)
				{
					_documentInfo = new DataEntryDocument();
				}
				else
				{
					_documentInfo = value;
				}

				ViewState["DocumentId"] = _documentInfo.DocumentId;
				ViewState["DocumentFileName"] = _documentInfo.FileName;
				ViewState["DocumentFileDefinitionId"] = _documentInfo.FileDefinitionId;
				ViewState["DocumentEncounterId"] = _documentInfo.EncounterId;
				ViewState["DocumentProjectId"] = _documentInfo.ProjectSubjectProjectId;
				// One key holds either subject id and prefers the project subject; the getter
				// splits it again by whether a project id was stored.
				ViewState["DocumentSubjectId"] = _documentInfo.ProjectSubjectSubjectId != null ? _documentInfo.ProjectSubjectSubjectId : _documentInfo.SubjectSubjectId;
				ViewState["DocumentVariableId"] = _documentInfo.VariableId;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		// CONSTRUCTORS
		//---------------------------------------------------------------------
		#region Constructors
		public FileUpload()
			: base()
		{
			AllowDelete = true;
			AllowDownload = true;
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			_fileUpload = new System.Web.UI.WebControls.FileUpload();
			Controls.Add(_fileUpload);

			_downloadLink = new Buttons.LinkButton();
			Controls.Add(_downloadLink);

			_label = new Label();
			Controls.Add(_label);

			_deleteButton = new DeleteButton();
			_deleteButton.Resolution = Common.Core.Applications.ImageResolution.R16;
			// The click handler is attached when the children are built, so it is wired again each
			// time the controls are rebuilt on postback.
			_deleteButton.Click += DeleteButton_Click;
			Controls.Add(_deleteButton);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			EnsureChildControls();

			// The upload is handled during load, so FileUploaded handlers run before postback
			// events and pre-render and see the new file name.
			if(_fileUpload.HasFile)
			{
				OnFileUploaded();
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// A missing document id builds the download URL with 0.
			_downloadLink.NavigateUrl = PageLinks.Documents.Download.UrlCreator(DocumentInfo.DocumentId ?? 0, true).Create();
			_label.Text = AntiXssEncoder.HtmlEncode(DocumentInfo.FileName, false);
			_downloadLink.Text = AntiXssEncoder.HtmlEncode(DocumentInfo.FileName, false);
			_deleteButton.Entity = DocumentInfo.FileName;

			bool canDownload = AllowDownload && DocumentInfo.DocumentId != 0;

			// Visibility depends on the file name, not the id. An empty or null name shows only
			// the upload input. A name such as "a.pdf" with downloads allowed hides the input and
			// shows the link and, if AllowDelete is set, the delete button.
			bool hasFileAssociated = !string.IsNullOrEmpty(DocumentInfo.FileName);

			// Allow upload when no file is associated
			_fileUpload.Visible = !hasFileAssociated;

			// Show label (and not download link) when no download is allowed and file is associated
			_label.Visible = hasFileAssociated && !canDownload;

			// Show download link when download is allowed and file is associated
			_downloadLink.Visible = hasFileAssociated & canDownload;

			// Show delete button when there is a file associated and is allowed to be deleted
			_deleteButton.Visible = hasFileAssociated && AllowDelete;
			_deleteButton.Entity = DocumentInfo.FileName;
			_deleteButton.DataBind();
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Private
		//---------------------------------------------------------------------
		#region Methods: Private
		private void OnFileUploaded()
		{
			// The posted file is copied to a new name in the configured temp directory, and the
			// stream attached to the document opens that copy.
			string filePath = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");
			_fileUpload.PostedFile.SaveAs(filePath);

			DocumentInfo.FileName = _fileUpload.FileName;
			DocumentInfo.Stream = FileUtils.MakeTemporary(filePath, System.IO.FileMode.Open);

			if(FileUploaded != null)
			{
				FileUploaded(this, EventArgs.Empty);
			}
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			DocumentInfo.FileName = null;
			// Setting the name on the object does not touch ViewState, so the stored name is
			// cleared as well. Otherwise a later request would rebuild the document with the old
			// name.
			ViewState["DocumentFileName"] = null;

			if(Delete != null)
			{
				Delete(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
