using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace CymeVik.Common.Core.Utils
{
    public static class FileUtils
    {
        #region fields and properties

        /// <summary>
        /// Null means not yet resolved, so the getter looks it up again until a non-null value is
        /// set.
        /// </summary>
        private static string _applicationPhysicalPath;

        /// <summary>
        /// MapPath uses the HttpContext, which isn't avaialble in back-groud processes
        /// so we need to take care of that.
        /// </summary>
        public static string ApplicationPhysicalPath
        {
            get
            {
                if (_applicationPhysicalPath == null)
                {
                    _applicationPhysicalPath = HostingEnvironment.ApplicationPhysicalPath;
                    if (!string.IsNullOrEmpty(_applicationPhysicalPath))
                    {
                        // HostingEnvironment gives the path with a trailing separator; dropping it
                        // lets callers append "\..." paths without doubling it.
                        _applicationPhysicalPath = _applicationPhysicalPath.Substring(0,
                            _applicationPhysicalPath.Length - 1); // remove the final /
                    }
                }
                return _applicationPhysicalPath;
            }

            // Lets code running outside the hosting environment, where HostingEnvironment gives
            // null, supply the root that MapPath falls back on.
            set
            {
                _applicationPhysicalPath = value;
            }
        }

        private static string _currentProcessDirectory;

        public static string CurrentProcessDirectory
        {
            get
            {
                if (_currentProcessDirectory == null)
                {
                    _currentProcessDirectory = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                    // Cuts at the last backslash of the executable's path to leave its folder,
                    // with no trailing separator.
                    _currentProcessDirectory = _currentProcessDirectory.Substring(0, _currentProcessDirectory.LastIndexOf("\\"));
                }
                return _currentProcessDirectory;
            }
        }

        #endregion

        #region appendtofile
        /// <summary>
        /// Adds a string to the end of a file, creating the file if necessary.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="text">The text to add.</param>
        public static void AppendToFile(string fileName, string text)
        {
            // Any failure to write is swallowed, so the caller never learns whether the text was
            // written.
            try
            {
                using (var w = File.AppendText(fileName))
                {
                    w.WriteLine(text);
                    w.Flush();
                }
            }
            catch
            {
            }
        }
        #endregion

        public static void CopyDirectory(string sourceDirectory, string destinationDirectory, bool copySubdirectories)
        {
            var dir = new DirectoryInfo(sourceDirectory);
            // GetDirectories runs before the Exists check, so a missing source throws
            // DirectoryNotFoundException from here, not with the message below.
            var dirs = dir.GetDirectories();

            // If the source directory does not exist, throw an exception.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Could not find source directory to copy: " + sourceDirectory);
            }

            // If the destination directory does not exist, create it.
            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            // Get the files in the directory and copy them to the new location.
            var files = dir.GetFiles();
            foreach (var file in files)
            {
                var temppath = Path.Combine(destinationDirectory, file.Name);
                // overwrite is false, so a file already present at the destination throws and
                // stops the copy part way through.
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubdirectories)
            {
                foreach (var subdir in dirs)
                {
                    var temppath = Path.Combine(destinationDirectory, subdir.Name);
                    CopyDirectory(subdir.FullName, temppath, true);
                }
            }
        }

        /// <summary>
        /// Creates a directory by the given name if this directory does not exist already.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        public static void CreateDirectoryIfNotExist(string directoryName)
        {
            var dir = new DirectoryInfo(directoryName);
            if (dir.Exists == false)
            {
                dir.Create();
            }
        }

        public static string CreateTemporaryDirectory(string applicationPhysicalTempDirectory)
        {
            // A GUID in the name keeps concurrent callers from colliding in the same temp folder.
            var filename = @"stx-tmp-" + Guid.NewGuid() + ".tmp";
            var tempdir = Path.Combine(applicationPhysicalTempDirectory, filename);
            Directory.CreateDirectory(tempdir);
            return tempdir;
        }

        #region deletedirectoryifexists

        /// <summary>
        /// Deletes the directory if it exists; does nothing if the name is empty
        /// </summary>
        /// <param name="directoryName">Name of the directory to delete</param>
        public static void DeleteDirectoryIfExists(string directoryName)
        {
            // An empty name returns without doing anything; the delete is recursive and removes
            // all contents.
            if (StringUtils.IsEmpty(directoryName)) return;
            if (Directory.Exists(directoryName))
            {
                Directory.Delete(directoryName, true);
            }
        }

        /// <summary>
        /// Deletes the directory if it exists.
        /// Catches any and all exceptions and fails silently.
        /// </summary>
        /// <param name="directoryName">Name of the directory to delete</param>
        public static bool DeleteDirectoryIfExistsNoExceptions(string directoryName)
        {
            // Returns false instead of throwing, so callers can treat cleanup as best effort.
            try
            {
                DeleteDirectoryIfExists(directoryName);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region deletefileifexists

        /// <summary>
        /// Deletes the file if it exists; does nothing if the name is empty
        /// </summary>
        /// <param name="fileName">Name of the file to delete</param>
        public static void DeleteFileIfExists(string fileName)
        {
            if (StringUtils.IsEmpty(fileName)) return;
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        /// <summary>
        /// Deletes the file if it exists.
        /// Catches any and all exceptions and fails silently.
        /// </summary>
        /// <param name="fileName">Name of the file to delete</param>
        public static bool DeleteFileIfExistsNoExceptions(string fileName)
        {
            // Returns false instead of throwing, so callers can treat cleanup as best effort.
            try
            {
                DeleteFileIfExists(fileName);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        public static void EnsureParentExist(string path)
        {
            // Only a backslash counts as a separator, so paths that use forward slashes get no
            // parent created.
            var lastSeparatorIndex = path.LastIndexOf("\\", StringComparison.Ordinal);
            if (lastSeparatorIndex == -1) return;
            var parent = path.Substring(0, lastSeparatorIndex);
            if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent))
                Directory.CreateDirectory(parent);
        }

        public static string GetFileNameFromUploadedFile(string uploadedFileName)
        {
            if (String.IsNullOrEmpty(uploadedFileName))
                return "";

            // Returns the text after the first dot, so "a.b.pdf" gives "b.pdf"; a name with no dot comes
            // back whole, since IndexOf gives -1 and Substring starts at 0.
            return uploadedFileName.Substring(uploadedFileName.IndexOf('.') + 1);
        }

        #region getfilesdirectoryname

        /// <summary>
        /// Gets the name of the files directory.
        /// </summary>
        /// <param name="fileName">Full path and filename.</param>
        /// <returns>Directory name</returns>
        /// <remarks>fileName is assumed to a valid full filename (e.g. F:\Temp\simple.xml)</remarks>
        public static string GetFilesDirectoryName(string fileName)
        {
            var fi = new FileInfo(fileName);
            var dirName = fi.DirectoryName;

            // Strips a trailing separator, but only when the first backslash is the last
            // character, as in a drive root like "F:\".
            if (dirName.IndexOf("\\") == dirName.Length - 1)
            {
                return dirName.Substring(0, dirName.Length - 1);
            }
            return dirName;
        }
        #endregion

        public static string GetFileText(string fileName)
        {
            var fi = new FileInfo(fileName);
            // The reader is not closed if reading throws.
            var sr = fi.OpenText();
            var results = GetReaderText(sr);
            sr.Close();
            return results.ToString();
        }

        public static StringBuilder GetReaderText(StreamReader reader)
        {
            var results = new StringBuilder();
            for (var s = reader.ReadLine(); s != null; s = reader.ReadLine())
            {
                // Every line, including the last, ends with Environment.NewLine whatever the file
                // used.
                results.Append(s + Environment.NewLine);
            }
            return results;
        }

        public static StringBuilder GetStreamText(Stream stream)
        {
            var sr = new StreamReader(stream);
            return GetReaderText(sr);
        }

        public static string GetTemporaryFileName(string applicationPhysicalTempDirectory, string root = "")
        {
            // root is placed before the prefix, so a root of "a" gives "astx-tmp-{guid}.tmp".
            var filename = root + @"stx-tmp-" + Guid.NewGuid() + ".tmp";
            return Path.Combine(applicationPhysicalTempDirectory, filename);
        }

        public static FileStream GetTemporaryFileStream(string applicationPhysicalTempDirectory)
        {
            // CreateNew fails if the name exists, and the stream deletes the file when closed.
            return MakeTemporary(GetTemporaryFileName(applicationPhysicalTempDirectory), FileMode.CreateNew);
        }

        public static string GetUrlContents(string url)
        {
            using (var response = WebRequest.Create(url).GetResponse())
            using (var stream = response.GetResponseStream())
            using (var streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }

        public static void GrantFileSecurity(WindowsIdentity identity, string path, FileSystemRights rights, AccessControlType control)
        {
            // The rule is keyed on the identity's name; a path that is not a file is treated as a
            // directory and throws if it does not exist.
            var fileAccess = new FileSystemAccessRule(identity.Name, rights, control);
            if (File.Exists(path))
            {
                // get a FileSecurity object that represents the current security settings
                var fsSecurity = File.GetAccessControl(path);

                // add access rule
                fsSecurity.AddAccessRule(fileAccess);

                // replace the new directory security settings
                File.SetAccessControl(path, fsSecurity);
            }
            else
            {
                // get a DirectorySecurity object that represents the current security settings
                var dsSecurity = Directory.GetAccessControl(path);

                // add access rule
                dsSecurity.AddAccessRule(fileAccess);

                // replace the new directory security settings
                Directory.SetAccessControl(path, dsSecurity);
            }
        }

        /// <summary>
        /// Determines if a directory exists, and determines if the specified right is alloed for the current process.
        /// Assumes that directoryPath is a fully qualified path
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="right"></param>
        public static bool HasFileSecurity(string directoryPath, FileSystemRights right)
        {
            // A path that exists as neither a file nor a directory counts as having no rights.
            if (!File.Exists(directoryPath) && !Directory.Exists(directoryPath))
                return false;

            try
            {
                var currentIdentity = WindowsIdentity.GetCurrent();
                var currentIdentityGroups = currentIdentity.Groups;

                // Only Allow and Deny rules that match the user or one of their groups are
                // checked; a matching Deny rule covering any requested bit returns false, and the
                // first matching Allow rule containing every requested bit returns true.
                foreach (FileSystemAccessRule rule in Directory.GetAccessControl(directoryPath)
                    .GetAccessRules(true, true, typeof (SecurityIdentifier)))
                {
                    var isCurrentUser = currentIdentity.User.Equals(rule.IdentityReference);
                    var isUserInGroup =
                        currentIdentityGroups.Any(v => v.Equals(rule.IdentityReference));
                    if ((isCurrentUser || isUserInGroup) && rule.AccessControlType == AccessControlType.Deny
                        && (rule.FileSystemRights & right) != 0)
                        return false;
                    if ((isCurrentUser || isUserInGroup) && rule.AccessControlType == AccessControlType.Allow
                        && (rule.FileSystemRights & right) == right)
                        return true;
                }
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks to see if the security permissions are present, and then tries to create a new file
        /// Assumes that directoryPath is a fully qualified path
        /// </summary>
        public static bool IsDirectoryWritable(string directoryPath)
        {
            // The ACL check alone is not trusted; writability is confirmed by creating a file,
            // which is deleted when the stream closes.
            var isWritable = HasFileSecurity(directoryPath, FileSystemRights.Modify);
            if (isWritable)
            {
                FileStream fileStream = null;
                try
                {
                        // check to see if we can create a temporary stream
                        fileStream = FileUtils.GetTemporaryFileStream(directoryPath);
                    }

                catch
                {
                    isWritable = false;
                }
                finally
                {
                    if (fileStream != null)
                        fileStream.Close();
                }
            }

            return isWritable;
        }

        /// <summary>
        /// Permits temporary deletion of a file, which will go away as soon as the stream is closed, or the process goes away.
        /// </summary>
        public static FileStream MakeTemporary(string fileName)
        {
            return MakeTemporary(fileName, FileMode.Open);
        }

        /// <summary>
        /// Permits temporary deletion of a file, which will go away as soon as the stream is closed, or the process goes away.
        /// </summary>
        public static FileStream MakeTemporary(string fileName, FileMode fileMode)
        {
            // DeleteOnClose removes the file once the stream is closed or the process ends, and
            // FileShare.None keeps others out meanwhile.
            var results = new FileStream(fileName, fileMode, FileAccess.ReadWrite, FileShare.None, 8040,
                FileOptions.DeleteOnClose);
            // The Temporary attribute lets Windows keep the contents in cache rather than write
            // them to disk.
            File.SetAttributes(results.Name, File.GetAttributes(results.Name) | FileAttributes.Temporary);
            return results;
        }

        public static string MapPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            // Forward slashes are turned into backslashes first, so site-style paths and the
            // rooted-path test below both work on Windows-style separators.
            path = path.Replace("/", "\\");
            if (Regex.IsMatch(path, @"([a-zA-Z]:\\|\\\\()[a-zA-Z]\w*\\)"))
                return path;
            // Back to this platform's separator (a no-op on Windows), so Mono finds the file.
            path = path.Replace('\\', Path.DirectorySeparatorChar);

            // Without an HttpContext, "~" is replaced by ApplicationPhysicalPath and other paths
            // are combined with it; with one, ASP.NET resolves the path.
            return HttpContext.Current == null 
                ? (path.StartsWith("~") 
                ? ApplicationPhysicalPath + path.Substring(1) 
                : Path.Combine(ApplicationPhysicalPath, path.TrimStart('\\'))) 
                : HttpContext.Current.Server.MapPath(path);
        }

        /// <summary>
        /// Removes the file extension.
        /// </summary>
        /// <param name="filePath">The full file path.</param>
        /// <returns>The full file path without extension.</returns>
        public static string RemoveExtension(string filePath)
        {
            // length is null for a null path, which fails the >= 0 test, so null is returned
            // unchanged; a dot in a folder name with no extension in the file name also truncates
            // there.
            var length = filePath?.LastIndexOf('.');
            return length >= 0 ? filePath.Substring(0, (int) length) : filePath;
        }

        public static void RevokeFileSecurity(WindowsIdentity identity, string path, FileSystemRights rights, AccessControlType control)
        {
            // Removal matches on identity, rights and control type, so it must be called with the
            // same values that were granted.
            var fileAccess = new FileSystemAccessRule(identity.Name, rights, control);
            if (File.Exists(path))
            {
                // get a FileSecurity object that represents the current security settings
                var fsSecurity = File.GetAccessControl(path);

                // remove access rule
                fsSecurity.RemoveAccessRule(fileAccess);

                // replace the new directory security settings
                File.SetAccessControl(path, fsSecurity);
            }
            else
            {
                // get a DirectorySecurity object that represents the current security settings
                var dsSecurity = Directory.GetAccessControl(path);

                // remove access rule
                dsSecurity.RemoveAccessRule(fileAccess);

                // replace the new directory security settings
                Directory.SetAccessControl(path, dsSecurity);
            }
        }

        /// <summary>
        /// Removes the files illegal characters from the file name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string SanitizeFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            var results = "";
            foreach (var c in name)
            {
                // Keeps only letters, digits, space, dot and hyphen, so the result can be empty.
                if (Char.IsLetter(c) || Char.IsDigit(c) || (" .-").Contains(c))
                    results += c;
            }

            return results;
        }

        public static void WriteFileToStream(string fullPath, Stream stream)
        {
            using (var file = File.OpenRead(fullPath))
            {
                // The whole file is buffered in memory, and a single Read call is assumed to fill
                // it.
                var bytes = new byte[file.Length];
                file.Read(bytes, 0, bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                file.Close();
            }
        }

        public static void WriteNewFile(string fileName, string text)
        {
            var sw = new StreamWriter(fileName, false);
            sw.WriteLine(text);
            sw.Flush();
            sw.Close();
        }

        public static void WriteNewFile(string fileName, byte[] contents)
        {
            // CreateNew throws if the file already exists, unlike the text overload, which
            // overwrites.
            using (var fs = new FileStream(fileName, FileMode.CreateNew))
            {
                fs.Write(contents, 0, contents.Length);
                fs.Flush();
                fs.Close();
            }
        }

        public static void WriteNewFileAndLeaveOpen(FileStream fileStream, string text)
        {
            // The writer is not disposed so the caller's stream stays open; it still owns closing
            // it.
            var sw = new StreamWriter(fileStream);
            sw.WriteLine(text);
            sw.Flush();
        }

        public static void WriteNewFileNoExtraCarriageReturn(string fileName, string text)
        {
            using (var sw = new StreamWriter(fileName, false))
            {
                sw.Write(text);
                sw.Flush();
                sw.Close();
            }
        }

        public static Stream WriteNewFileStream(string applicationPhysicalTempDirectory, string contents)
        {
            var fileStream = GetTemporaryFileStream(applicationPhysicalTempDirectory);
            var ca = contents.ToCharArray();
            // ASCII encoding turns every non-ASCII character into '?'.
            var ba = Encoding.ASCII.GetBytes(ca);
            fileStream.Write(ba, 0, ba.Length);
            // The stream is left positioned at its end, and the file is deleted when the caller
            // closes it.
            return fileStream;
        }

        public static void WriteStreamToFile(string fullPath, Stream stream)
        {
            EnsureParentExist(fullPath);
            using (var fileStream = File.Create(fullPath))
            {
                var buffer = new byte[2048];
                while (true)
                {
                    // Copies in 2048-byte chunks until Read returns 0, so the source stream must
                    // reach its end.
                    var read = stream.Read(buffer, 0, 2048);
                    if (read == 0) break;
                    fileStream.Write(buffer, 0, read);
                }
            }
        }

        public static string WriteTemporaryFile(string applicationPhysicalTempDirectory, string fileText)
        {
            var result = GetTemporaryFileName(applicationPhysicalTempDirectory);
            FileUtils.WriteNewFile(result, fileText);
            return result;
        }

        public static string WriteTemporaryFile(string applicationPhysicalTempDirectory, Stream fileStream)
        {
            var result = GetTemporaryFileName(applicationPhysicalTempDirectory);
            FileUtils.WriteStreamToFile(result, fileStream);
            return result;
        }

    }
}
