using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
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
	}
}
