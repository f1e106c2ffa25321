/*
 * Holds an uploaded file's name together with the FileStream holding its content; the item never
 * opens or closes the stream.
 */
using System.IO;

namespace CymeVik.Web.UI.FileUpload {
	public class FileUploadItem {

		private readonly string _fileName;
		private readonly FileStream _fileStream;

		public string FileName {
			get {
				return _fileName;
			}
		}

		public FileStream FileStream {
			get {
				return _fileStream;
			}
		}

		public FileUploadItem (string fileName, FileStream fileStream) {
			_fileName = fileName;
			_fileStream = fileStream;
		}
	}
}
