/*
 * Writes every file that a DirectoryTraverser reports under a folder into a new zip archive at
 * compression level 5, keeping each file's path relative to that folder. CreateZipFile creates the
 * archive stream, subscribes traverser_FileFound, runs the traversal, then finishes and closes the
 * stream. The handler writes through that shared field only while the traversal runs.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core
{
	public class ZipCreator
	{
		private string _zipFilePath;
		private string _zipFolder;
		private string _zipSearchPath = "";
		private ZipOutputStream _zipFileStream;

		public string ZipFilePath { get { return _zipFilePath; } set { _zipFilePath = value; } }
		public string ZipFolder { get { return _zipFolder; } set { _zipFolder = value; } }
		public string ZipSearchPath { get { return _zipSearchPath; } set { _zipSearchPath = value; } }

		public ZipCreator(string zipFolder, string zipFilePath)
		{
			_zipFilePath = zipFilePath;
			_zipFolder = zipFolder;
		}

		/// <summary>
		/// Unlike the two-argument constructor, this one takes the archive path first.
		/// </summary>
		public ZipCreator(string zipFilePath, string zipFolder, string zipSearchPath)
		{
			_zipFilePath = zipFilePath;
			_zipFolder = zipFolder;
			_zipSearchPath = zipSearchPath;
		}

		public void CreateZipFile()
		{
			// Changes the current directory of the whole process.
			Directory.SetCurrentDirectory(_zipFolder);

			var directoryLister = new DirectoryTraverser(_zipFolder, _zipSearchPath);

			directoryLister.FileFound += new FileFoundDelegate(traverser_FileFound);
			_zipFileStream = new ZipOutputStream(File.Create(_zipFilePath));
			_zipFileStream.SetLevel(5);
			directoryLister.Start();
			// Finish writes the archive's central directory, and Close releases the file.
			_zipFileStream.Finish();
			_zipFileStream.Close();
			_zipFileStream = null;
		}

		private void traverser_FileFound(string file)
		{
			string fileNameInZip = file.Substring(_zipFolder.Length + 1);
			var zipEntry = new ZipEntry(fileNameInZip);

			_zipFileStream.PutNextEntry(zipEntry);
			FileUtils.WriteFileToStream(file, _zipFileStream);
		}
	}
}
