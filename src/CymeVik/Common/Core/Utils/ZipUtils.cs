using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Common.Core.Utils
{
	/// <summary>
	/// Util methods for dealing with zip files.
	/// </summary>
	public class ZipUtils
	{
		private ZipUtils()
		{
		}

		/// <summary>
		/// This is an instance method but the only constructor is private, so it can't be reached
		/// from outside the class.
		/// </summary>
		public IList GetFileNames(string zipFile)
		{
			ZipInputStream s = new ZipInputStream(File.OpenRead(zipFile));

			var entry = s.GetNextEntry();
			IList fileList = new ArrayList();

			while (entry != null)
			{
				fileList.Add(entry.Name);
				entry = s.GetNextEntry();
			}
			s.Close();
			return fileList;
		}

		/// <summary>
		/// Creates the destination if needed and stops with an error on the first entry whose full
		/// path falls outside it.
		/// </summary>
		public static void ExtractFiles(string zipFile, string destinationDirectory)
		{
			if (!Directory.Exists(destinationDirectory))
			{
				Directory.CreateDirectory(destinationDirectory);
			}

			string destinationRoot = Path.GetFullPath(destinationDirectory);
			// The trailing separator stops a sibling such as "C:\out2" from passing the prefix
			// check for "C:\out".
			if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				destinationRoot += Path.DirectorySeparatorChar;
			}

			ZipInputStream s = new ZipInputStream(File.OpenRead(zipFile));

			ZipEntry entry = s.GetNextEntry();
			
			while (entry != null)
			{
				string filename = destinationDirectory + @"\" + entry.Name;
				string fullPath = Path.GetFullPath(filename);
				if (!fullPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
				{
					// Files written before this entry stay on disk.
					s.Close();
					throw new CodeException("Zip entry " + entry.Name + " lies outside the destination directory " + destinationDirectory);
				}
				FileUtils.WriteStreamToFile(filename, s);
				entry = s.GetNextEntry();
			}
			s.Close();
		}

		/// <summary>
		/// Opens an archive for reading; with a password, its entries are decrypted with it.
		/// </summary>
		public static ZipFile GetZipFile(Stream stream, string password)
		{
			var zipFile = new ZipFile(stream);
			if (!string.IsNullOrEmpty(password))
			{
				zipFile.Password = password;
			}
			return zipFile;
		}

		public static ZipFile GetZipFile(string zipFileName, string password)
		{
			return GetZipFile(File.OpenRead(zipFileName), password);
		}

		public static ZipInputStream GetZipStream(string zipFileName, string password)
		{
			var zipStream = new ZipInputStream(File.OpenRead(zipFileName));
			if (!string.IsNullOrEmpty(password))
			{
				zipStream.Password = password;
			}
			return zipStream;
		}

		/// <summary>
		/// A copy of the entry's content, positioned at its start; null when the archive has no
		/// entry of that name.
		/// </summary>
		public static Stream ExtractFile(ZipFile zipFile, string entryName)
		{
			ZipEntry entry = zipFile.GetEntry(entryName);
			if (entry == null)
			{
				return null;
			}

			var content = new MemoryStream();
			using (Stream entryStream = zipFile.GetInputStream(entry))
			{
				entryStream.CopyTo(content);
			}
			content.Position = 0;
			return content;
		}

		/// <summary>
		/// The archive is written to the output stream; with a password, its entries are encrypted.
		/// </summary>
		public static ZipOutputStream CreateZipOutputStream(Stream output, string password)
		{
			var zipStream = new ZipOutputStream(output);
			if (!string.IsNullOrEmpty(password))
			{
				zipStream.Password = password;
			}
			return zipStream;
		}

		public static void AddFileToZip(ZipOutputStream zipStream, string filePath, string entryName)
		{
			using (Stream file = File.OpenRead(filePath))
			{
				AddFileToZip(zipStream, file, entryName);
			}
		}

		public static void AddFileToZip(ZipOutputStream zipStream, Stream content, string entryName)
		{
			zipStream.PutNextEntry(new ZipEntry(entryName) { DateTime = DateTime.Now });
			content.CopyTo(zipStream);
			zipStream.CloseEntry();
		}

		/// <summary>
		/// Each file is stored under its own name, without its folder.
		/// </summary>
		public static void ZipFiles(Stream output, string password, IEnumerable<string> files)
		{
			using (ZipOutputStream zipStream = CreateZipOutputStream(output, password))
			{
				zipStream.IsStreamOwner = false;
				foreach (string file in files)
				{
					AddFileToZip(zipStream, file, Path.GetFileName(file));
				}
			}
		}
	}
}
