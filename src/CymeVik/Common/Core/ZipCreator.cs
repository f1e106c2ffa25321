/*
 * Writes each file that a DirectoryTraverser reports under a folder into a new zip archive, naming
 * each entry by its path relative to that folder. CreateZipFile sets the process working
 * directory, hooks TraverserFileFound to the traverser, keeps the open output stream in a field so
 * the handler can write to it, runs the traversal, then finishes and closes the archive.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core {
	public delegate void FileFoundDelegate(string file);

	public class ZipCreator {
		private string _zipFilePath;
		private string _zipFolder;
		private string _zipSearchPath = "";
		private ZipOutputStream _zipFileStream;

		public string ZipFilePath {
			get { return _zipFilePath; }
			set { _zipFilePath = value; }
		}

		public string ZipFolder {
			get { return _zipFolder; }
			set { _zipFolder = value; }
		}

		public string ZipSearchPath {
			get { return _zipSearchPath; }
			set { _zipSearchPath = value; }
		}

		/// <summary>
		/// Parameter order differs: folder comes first here, but the zip path comes first in the
		/// three-argument constructor.
		/// </summary>
		public ZipCreator(string zipFolder, string zipFilePath) {
			_zipFilePath = zipFilePath;
			_zipFolder = zipFolder;
		}
		public ZipCreator(string zipFilePath, string zipFolder, string zipSearchPath)
		{
			_zipFilePath = zipFilePath;
			_zipFolder = zipFolder;
			_zipSearchPath = zipSearchPath;
		}
		public void CreateZipFile()
		{	//This makes everything relative
			Directory.SetCurrentDirectory(_zipFolder);

			var traverser = new DirectoryTraverser(_zipFolder, _zipSearchPath);
			traverser.FileFound += TraverserFileFound;

			_zipFileStream = new ZipOutputStream(File.Create(_zipFilePath));
			_zipFileStream.SetLevel(5);

			traverser.Start();
			_zipFileStream.Finish();
			_zipFileStream.Close();
			_zipFileStream = null;
		}


		private void TraverserFileFound(string file)
		{
			// Calculate the path, relative to the zipFolder
			string relativeFile = file.Substring(_zipFolder.Length+1);

			// Compress, using the correct filename
			ZipEntry entry = new ZipEntry(relativeFile);
     		_zipFileStream.PutNextEntry(entry);
	
		    FileUtils.WriteFileToStream(file, _zipFileStream);
		}
	}
}
