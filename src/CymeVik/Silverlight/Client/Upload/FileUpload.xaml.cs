/*
 * A browser-scriptable file picker that uploads one file in blocks through a FileUploadSession and
 * reports the resulting file name to page script. Setting Handle from script starts everything: it
 * requests document info, and a reply with a non-empty file name switches the control to its
 * download and delete view. Choosing a file calls startUpload on the page's
 * stx.Controls.FileUpload object. Session events then drive progress, cancel, completion or error,
 * and the last three call endUpload. ValueChanged carries the new file name, or an empty string
 * after a delete or cancel.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CymeVik.Silverlight.Client.Core;
using CymeVik.Silverlight.Client.FileUploadServiceReference;

namespace CymeVik.Silverlight.Client.Upload
{
	[ScriptableType]
	public partial class FileUpload : BaseUserControl
	{
		/// <summary>
		/// Prompt shown in Message whenever no file is chosen or stored.
		/// </summary>
		const string SelectFileText = "<-- select file";
		/// <summary>
		/// One client per control, shared with every upload session; its completion events are
		/// wired once in the constructor.
		/// </summary>
		private readonly FileUploadServiceSoapClient _client;
		/// <summary>
		/// Fires when value is changed.
		/// </summary>
		[ScriptableMember]
		public event EventHandler<ValueChangedEventArgs> ValueChanged;
		/// <summary>
		/// Last successful GetDocumentInfo result; reset to null after an upload error.
		/// </summary>
		private BinaryDocumentInfo _documentInfo;
		private FileInfo _fileInfo;
		/// <summary>
		/// Replaced on each file choice, and Cancel acts on whichever session is current.
		/// </summary>
		private FileUploadSession _fileUploadSession;
		private string _handle;

		/// <summary>
		/// Url to download file.
		/// </summary>
		[ScriptableMember]
		public String DownloadUrl { get; set; }

		/// <summary>
		/// Enables/Diables element.
		/// </summary>
		[ScriptableMember]
		public bool Enabled
		{
			set { IsEnabled = value; }
		}

		/// <summary>
		/// Sets file upload handle. This begins everything and when 
		/// set on the java script side the existing file (if there is one) will be checked for.
		/// </summary>
		[ScriptableMember]
		public String Handle
		{
			get { return _handle; }
			set
			{
				_handle = value;
				// Every assignment, even of an unchanged value, sends a new info request; the
				// reply arrives later in GetDocumentInfo_Completed.
				_client.GetDocumentInfoAsync(_handle);
			}
		}

		public FileUpload()
		{
			InitializeComponent();
			// Registered under the name FileUpload so page script can reach Handle, Enabled,
			// DownloadUrl and ValueChanged.
			HtmlPage.RegisterScriptableObject("FileUpload", this);
			_client = ServiceUtils.GetFileUploadServiceReference();
			_client.GetDocumentInfoCompleted += GetDocumentInfo_Completed;
			_client.DeleteDocumentCompleted += DeleteDocument_Completed;
		}

		/// <summary>
		/// Counterpart of SetOnSubmitOverride: calls endUpload on the script object
		/// stx.Controls.FileUpload, and every object along that path must exist on the page.
		/// </summary>
		private void RemoveOnSumbitOverride()
		{
			var stx = (ScriptObject) HtmlPage.Window.GetProperty("stx");
			ScriptObject controls = (ScriptObject) stx.GetProperty("Controls");
			ScriptObject fileUpload = (ScriptObject) controls.GetProperty("FileUpload");
			fileUpload.Invoke("endUpload");
		}

		private void SetOnSubmitOverride()
		{
			var stx = (ScriptObject) HtmlPage.Window.GetProperty("stx");
			ScriptObject controls = (ScriptObject) stx.GetProperty("Controls");
			ScriptObject fileUpload = (ScriptObject) controls.GetProperty("FileUpload");
			fileUpload.Invoke("startUpload");
		}



		private void SetupControl()
		{
			// Switches to the stored-file view only when a file name is known; otherwise the
			// current layout is left as it is.
			if (_documentInfo != null && !string.IsNullOrEmpty(_documentInfo.FileName))
			{
				CancelButton.Visibility = Visibility.Collapsed;
				Progress.Visibility = Visibility.Collapsed;
				Message.Visibility = Visibility.Collapsed;

				DeleteButton.Visibility = Visibility.Visible;
				FileDownloadButton.Visibility = Visibility.Visible;
				FileDownloadButton.Content = _documentInfo.FileName;
			}
		}

		private void BrowseButton_Click(object sender, RoutedEventArgs e)
		{
			var openFile = new OpenFileDialog {Multiselect = false};
			bool? result = openFile.ShowDialog();
			// A dismissed dialog returns false and only clears _fileInfo, leaving the layout
			// unchanged.
			if (result.Value && openFile.File != null)
			{
				_fileInfo = openFile.File;

				// Page script is notified before the session starts; cancel, completion and error
				// later undo this through endUpload.
				SetOnSubmitOverride();

				BrowseButton.Visibility = Visibility.Collapsed;
				CancelButton.Visibility = Visibility.Visible;
				Message.Text = "Preparing...";
				// Handlers are attached before StartUpload so that events raised by the session
				// reach this control.
				_fileUploadSession = new FileUploadSession(_handle, _fileInfo, _client);
				_fileUploadSession.BlockAdded += FileUploadSession_BlockAdded;
				_fileUploadSession.Cancelled += FileUploadSession_Cancelled;
				_fileUploadSession.Complete += FileUploadSession_Complete;
				_fileUploadSession.Error += FileUploadSession_Error;
				_fileUploadSession.StartUpload();
				Progress.Visibility = Visibility.Visible;
			}
			else
			{
				_fileInfo = null;
			}
		}

		private void FileUploadSession_Error(object sender, ErrorOccurredEventArgs e)
		{
			_documentInfo = null;
			MessageBox.Show("An Unexpected Error has Occured: \r\n\r\n" + e.Exception.Message);
			RemoveOnSumbitOverride();
			CancelButton.Visibility = Visibility.Collapsed;
			BrowseButton.Visibility = Visibility.Visible;
			Message.Text = SelectFileText;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			_fileUploadSession.Cancel();
		}

		private void DeleteButton_Click(object sender, RoutedEventArgs e)
		{
			_client.DeleteDocumentAsync(_handle);
		}

		private void DeleteDocument_Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			// A failed or cancelled delete leaves the view unchanged and raises no ValueChanged.
			if (e.Error != null || e.Cancelled)
			{
				return;
			}
			_fileInfo = null;
			DeleteButton.Visibility = Visibility.Collapsed;
			FileDownloadButton.Visibility = Visibility.Collapsed;
			BrowseButton.Visibility = Visibility.Visible;
			Message.Visibility = Visibility.Visible;
			Message.Text = SelectFileText;
			// An empty string tells listeners that no file is stored any more.
			FireValueChanged("");
		}

		private void FileDownloadButton_Click(object sender, RoutedEventArgs e)
		{
			HtmlPage.Window.Navigate(new Uri(DownloadUrl, UriKind.RelativeOrAbsolute));
		}

		private void FileUploadSession_BlockAdded(object sender, BlockAddedEventArgs e)
		{
			// Math.Round rounds halves to even, so block 3 of 8 (37.5) shows 38% while block 1 of
			// 40 (2.5) shows 2%.
			double percentComplete = Convert.ToDouble(e.BlockNumber)/Convert.ToDouble(e.TotalBlock);
			double roundedValue = Math.Round(percentComplete*100);
			Progress.Value = roundedValue;
			Message.Text = roundedValue + "%";
		}

		private void FileUploadSession_Cancelled(object sender, EventArgs e)
		{
			RemoveOnSumbitOverride();
			CancelButton.Visibility = Visibility.Collapsed;
			Progress.Visibility = Visibility.Collapsed;
			BrowseButton.Visibility = Visibility.Visible;
			Message.Text = SelectFileText;
			FireValueChanged("");
		}

		private void FileUploadSession_Complete(object sender, EventArgs e)
		{
			RemoveOnSumbitOverride();
			CancelButton.Visibility = Visibility.Collapsed;
			Progress.Visibility = Visibility.Collapsed;
			Message.Visibility = Visibility.Collapsed;

			DeleteButton.Visibility = Visibility.Visible;
			FileDownloadButton.Visibility = Visibility.Visible;
			// Label and ValueChanged use the local file's name, not server document info;
			// _fileInfo was set when the file was chosen.
			FileDownloadButton.Content = _fileInfo.Name;
			FireValueChanged(_fileInfo.Name);
		}

		private void FireValueChanged(String value)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new ValueChangedEventArgs(value));
			}
		}

		private void GetDocumentInfo_Completed(object sender, GetDocumentInfoCompletedEventArgs e)
		{
			// Failed or cancelled lookups are ignored and the browse layout stays.
			if (e.Error != null || e.Cancelled)
			{
				return;
			}
			_documentInfo = e.Result;
			SetupControl();
		}
	}
}
