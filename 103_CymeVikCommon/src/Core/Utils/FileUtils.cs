/*
 * Static helpers for file-system, temporary-file, ACL and URL work, mostly thin wrappers over
 * System.IO. Two lazily cached paths, the web application root and the running executable's
 * folder, sit in static fields shared by all callers. When no HttpContext is present, MapPath
 * resolves relative or '~' paths against the application root. Temporary names come from
 * GetTemporaryFileName, which the directory, stream and file writers build on. Streams opened
 * through MakeTemporary delete their file when closed, while WriteTemporaryFile leaves a file the
 * caller must remove. The two NoExceptions variants wrap their plain counterparts and swallow
 * every exception.
 */
namespace CymeVik.Common.Core.Utils
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Security.AccessControl;
  using System.Security.Principal;
  using System.Text;
  using System.Web;
  using System.Web.Hosting;

  public static class FileUtils
  {
    /// <summary>
    /// Cached after the first read. While no hosting environment supplies a path it stays null, so
    /// the next access looks it up again.
    /// </summary>
    private static string _applicationPhysicalPath;
    /// <summary>
    /// Filled on first access and kept for the life of the process; there is no setter.
    /// </summary>
    private static string _currentProcessDirectory;
    public static string ApplicationPhysicalPath
    {
      get
      {
        if(_applicationPhysicalPath == null)
        {
          _applicationPhysicalPath = HostingEnvironment.ApplicationPhysicalPath;
          // HostingEnvironment's path ends in a separator, and the last character is dropped so
          // MapPath can append a '\'-led remainder without doubling it, e.g. 'C:\site\' becomes
          // 'C:\site'.
          if(!String.IsNullOrEmpty(_applicationPhysicalPath))
            _applicationPhysicalPath = _applicationPhysicalPath.Substring(0, _applicationPhysicalPath.Length - 1);
        }
        return _applicationPhysicalPath;
      }
      // Lets non-web hosts or tests supply the root; the value is used as is, so give it without a
      // trailing separator to match the trimmed form the getter produces.
      set { _applicationPhysicalPath = value; }
    }

    public static string CurrentProcessDirectory
    {
      get
      {
        if(_currentProcessDirectory == null)
        {
          _currentProcessDirectory = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
          // Keeps everything before the last backslash of the executable's full path, e.g.
          // 'C:\app\svc.exe' gives 'C:\app'.
          _currentProcessDirectory = _currentProcessDirectory.Substring(0, _currentProcessDirectory.LastIndexOf("\\"));
        }
        return _currentProcessDirectory;
      }
    }

    public static void AppendToFile(string fileName, string text)
    {
      // File.AppendText creates the file when it is missing and writes UTF-8; each call opens and
      // closes the file again.
      try
      {
        using(StreamWriter w = File.AppendText(fileName))
        {
          w.WriteLine(text);
          w.Flush();
        }
      }
      catch
      {
        // quietly ignore it. Log files don't need to be perfect,
        // just don't cause the app to fail if we're unable to append to the log
      }
    }

    /// <summary>
    /// Copies the contents of the source directory to the destination directory.
    /// The destination directory will be created if it does not exist.  this routine
    /// will not overwrite identically named files in the destination directory.
    /// </summary>
    /// <param name="sourceDirectory">
    /// The directory to use as the content source.
    /// </param>
    /// <param name="destinationDirectory">
    /// The directory to use as the content destination.
    /// </param>
    /// <param name="copySubdirectories">
    /// Indicates if subdirectories should be copied as well.
    /// </param>
    public static void CopyDirectory(string sourceDirectory, string destinationDirectory, bool copySubdirectories)
    {
      // Copies the files first, then recurses into each subdirectory with copySubdirectories
      // forced to true, so a deep copy stays deep at every level. FileInfo.CopyTo with overwrite
      // false throws IOException when a destination file already exists, which ends the copy part
      // way through.
      var sourceDir = new DirectoryInfo(sourceDirectory);
      var subdirectories = sourceDir.GetDirectories();

      // Check if the source directory exists

      if(!sourceDir.Exists)
        throw new DirectoryNotFoundException("Could not find source directory to copy: " + sourceDirectory);

      // Check if destination directory exist, create if not
      if(!Directory.Exists(destinationDirectory))
        Directory.CreateDirectory(destinationDirectory);

      foreach(FileInfo file in sourceDir.GetFiles())
      {
        // Create file name in new folder
        string destinationFile = Path.Combine(destinationDirectory, file.Name);

        // Copy file to new directory
        file.CopyTo(destinationFile, false);
      }

      // Copy sub directories if requested
      if(copySubdirectories)
        foreach(DirectoryInfo subdirectory in subdirectories)
        {
          // Create sub directory in new location
          string destinationSubDirectory = Path.Combine(destinationDirectory, subdirectory.Name);

          // Make recursive directory copy call for each sub directory found
          CopyDirectory(subdirectory.FullName, destinationSubDirectory, true);
        }
    }

    public static void CreateDirectoryIfNotExist(string directoryName)
    {
      // Check if directory exist, create if not
      var dir = new DirectoryInfo(directoryName);
      if(!dir.Exists)
        dir.Create();
    }

    public static string CreateTemporaryDirectory(string applicationPhysicalTempDirectory)
    {
      // Each call yields a fresh GUID-based name such as 'stx-tmp-<guid>.tmp'.
      // Directory.CreateDirectory also creates the given parent folder if needed. The caller owns
      // the directory and must delete it, e.g. with DeleteDirectoryIfExists.
      string directoryName = "stx-tmp-" + Guid.NewGuid() + ".tmp";
      string fileName = Path.Combine(applicationPhysicalTempDirectory, directoryName);

      Directory.CreateDirectory(fileName);
      return fileName;
    }

    public static void DeleteDirectoryIfExists(string directoryName)
    {
      // Names that StringUtils.IsEmpty rejects return early. The delete below is recursive and
      // removes all contents.
      if(StringUtils.IsEmpty(directoryName))
        return;

      if(Directory.Exists(directoryName))
        Directory.Delete(directoryName, true);
    }

    public static void DeleteDirectoryIfExistsNoExceptions(string directoryName)
    {
      try
      {
        DeleteDirectoryIfExists(directoryName);
      }
      catch
      {
        // don't let exceptions get into this code.
      }
    }

    public static void DeleteFileIfExists(string fileName)
    {
      if(StringUtils.IsEmpty(fileName))
        return;

      if(File.Exists(fileName))
        File.Delete(fileName);
    }

    public static bool DeleteFileIfExistsNoExceptions(string fileName)
    {
      // Returns true both when the file was deleted and when there was nothing to delete; it
      // returns false only when deletion threw.
      try
      {
        DeleteFileIfExists(fileName);
      }
      catch
      {
        // don't let exceptions get into this code.
        return false;
      }
      return true;
    }

    public static void EnsureParentExist(string path)
    {
      // Only backslashes count as separators: 'C:\data\out\f.txt' creates 'C:\data\out', while a
      // bare name or a '/'-separated path returns without creating anything.
      int lastBackSlashIndex = path.LastIndexOf("\\", StringComparison.Ordinal);
      if(lastBackSlashIndex == -1) return;
      var parentDirectory = path.Substring(0, lastBackSlashIndex);
      if(!string.IsNullOrEmpty(parentDirectory) && !Directory.Exists(parentDirectory))
        Directory.CreateDirectory(parentDirectory);
    }

    public static string GetFileNameFromUploadedFile(string uploadedFileName)
    {
      if(String.IsNullOrEmpty(uploadedFileName))
        return "";

      // Returns the text after the first dot, e.g. '12.report.pdf' gives 'report.pdf'. With no
      // dot, IndexOf yields -1, so the whole name comes back.
      return uploadedFileName.Substring(uploadedFileName.IndexOf('.') + 1);
    }
    public static string GetFilesDirectoryName(string fileName)
    {
      var fileInfo = new FileInfo(fileName);
      string directoryName = fileInfo.DirectoryName;
      if(directoryName.IndexOf("\\") == directoryName.Length - 1)
        return directoryName.Substring(0, directoryName.Length - 1);

      return directoryName;
    }

    public static string GetFileText(string fileName)
    {
      var file = new FileInfo(fileName);
      StreamReader reader = file.OpenText();
      // GetReaderText rebuilds the text line by line, so line endings come back as
      // Environment.NewLine.
      StringBuilder fileText = GetReaderText(reader);
      reader.Close();

      return fileText.ToString();
    }

    public static StringBuilder GetReaderText(StreamReader reader)
    {
      var contents = new StringBuilder();
      // ReadLine strips '\r\n', '\n' or '\r' and each line gets Environment.NewLine appended, so a
      // non-empty result ends with a newline even when the source did not. The reader is not
      // closed here.
      for(string line = reader.ReadLine(); line != null; line = reader.ReadLine())
        contents.Append(line + Environment.NewLine);

      return contents;
    }

    public static StringBuilder GetStreamText(Stream stream)
    {
      // The reader is never disposed, so the caller's stream stays open; reading starts at the
      // stream's current position.
      var reader = new StreamReader(stream);
      return GetReaderText(reader);
    }

    public static string GetTemporaryFileName(string applicationPhysicalTempDirectory, string root = "")
    {
      // An optional prefix goes in front of the fixed marker, e.g. root 'img-' gives
      // 'img-stx-tmp-<guid>.tmp'. Only a name is built; no file is created.
      root = root + "stx-tmp-";
      string tempFileName = root + Guid.NewGuid() + ".tmp";
      return Path.Combine(applicationPhysicalTempDirectory, tempFileName);
    }

    public static FileStream GetTemporaryFileStream(string applicationPhysicalTempDirectory)
    {
      // CreateNew fails rather than reuse an existing file, and the returned stream deletes the
      // file when closed.
      return MakeTemporary(GetTemporaryFileName(applicationPhysicalTempDirectory), FileMode.CreateNew);
    }

    /// <summary>
    /// Returns the text of the given uri.
    /// </summary>
    /// <param name="url">Makes an http get to the url and returns the contents of the reply.
    ///  throws a System.Net.WebException if an http exception occurs.</param>
    /// <returns></returns>
    public static string GetUrlContents(string url)
    {
      WebRequest request = WebRequest.Create(url);
      // The reader, response stream and response are disposed in reverse order of opening.
      // ReadToEnd decodes as UTF-8 unless a byte order mark says otherwise.
      using(WebResponse response = request.GetResponse())
      {
        using(Stream stream = response.GetResponseStream())
        {
          using(var reader = new StreamReader(stream))
          {
            return reader.ReadToEnd();
          }
        }
      }
    }

    public static void GrantFileSecurity(WindowsIdentity identity, string path,
                                         FileSystemRights rights, AccessControlType control)
    {
      // The rule is keyed by the identity's account name, and any path that is not an existing
      // file goes down the directory branch. AddAccessRule merges into the existing ACL rather
      // than replacing it, and nothing changes on disk until SetAccessControl writes the ACL back.
      var rule = new FileSystemAccessRule(identity.Name, rights, control);
      FileSecurity security;
      if(File.Exists(path))
      {
        security = File.GetAccessControl(path);
        security.AddAccessRule(rule);
        File.SetAccessControl(path, security);
      }
      else
      {
        DirectorySecurity dirSecurity = Directory.GetAccessControl(path);
        dirSecurity.AddAccessRule(rule);
        Directory.SetAccessControl(path, dirSecurity);
      }
    }

    public static bool HasFileSecurity(string directoryPath, FileSystemRights right)
    {
      // Paths that are neither a file nor a directory return false before any ACL is read.
      if(!File.Exists(directoryPath) && !Directory.Exists(directoryPath))
        return false;

      try
      {
        WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
        IdentityReferenceCollection groups = currentUser.Groups;
        // Rules are read in the ACL's own order, explicit and inherited alike, with SIDs as
        // identities so they compare directly against the user's SID and group SIDs. The first
        // rule that both matches and decides the request wins.
        foreach(FileSystemAccessRule rule in
          Directory.GetAccessControl(directoryPath).GetAccessRules(true, true, typeof (SecurityIdentifier)))
        {
          bool flag1 = currentUser.User.Equals(rule.IdentityReference);
          bool flag2 = groups.Any(v => v.Equals(rule.IdentityReference));

          // A deny rule covering any requested bit returns false; otherwise all requested right
          // bits must be present in a single allow rule.
          if((flag1 || flag2) && rule.AccessControlType == AccessControlType.Deny && (rule.FileSystemRights & right) != 0)
            return false;
          // Example: when asking for Read|Write, an allow rule granting only Read fails the '==
          // right' test and the loop moves on, whereas a deny rule on Write alone returns false at
          // once.
          if((flag1 || flag2) && rule.AccessControlType == AccessControlType.Allow && (rule.FileSystemRights & right) == right)
            return true;
        }
        return false;
      }
      catch(UnauthorizedAccessException)
      {
        // Lacking permission to read the ACL is reported as not having the right.
        return false;
      }
    }

    public static FileStream MakeTemporary(string fileName)
    {
      // Opens an existing file, which is then deleted when the returned stream is closed.
      return MakeTemporary(fileName, FileMode.Open);
    }

    public static FileStream MakeTemporary(string fileName, FileMode fileMode)
    {
      //-- Opens file stream for reading and writing, and marks it as "temporary"...
      const int bufferSize = 8040;
      // FileShare.None keeps other handles out while the stream is open, and DeleteOnClose removes
      // the file when the stream is disposed. The Temporary attribute is ORed into the current
      // attributes so none are lost.
      var tmpStream = new FileStream(fileName, fileMode, FileAccess.ReadWrite, FileShare.None,
                                     bufferSize, FileOptions.DeleteOnClose);
      File.SetAttributes(tmpStream.Name, File.GetAttributes(tmpStream.Name) | FileAttributes.Temporary);
      return tmpStream;
    }

    public static string MapPath(string path)
    {
      // null, empty or within drive letter, don't manipulate the path
      if(string.IsNullOrEmpty(path))
        return path;

      // Forward slashes are normalised first so that '/img/a.png' and '\img\a.png' take the same
      // route through the checks below.
      path = path.Replace("/", "\\");
      // look for full path ie: c:\folder\etc.. or UNC path \\server\folder.. or (...)\folder
      if(System.Text.RegularExpressions.Regex.IsMatch(path, @"([a-zA-Z]:\\|\\\\()[a-zA-Z]\w*\\)"))
        return path;

      // see if we have an context we can use
      if(HttpContext.Current != null) return HttpContext.Current.Server.MapPath(path);

      // With the root's trailing separator already trimmed, '~\img\a.png' becomes
      // '<root>\img\a.png'.
      if(path.StartsWith("~")) return ApplicationPhysicalPath + path.Substring(1);

      // Leading backslashes are trimmed because Path.Combine returns a rooted second argument
      // unchanged, so '\img\a.png' would otherwise ignore the application root.
      return Path.Combine(ApplicationPhysicalPath, path.TrimStart('\\'));
    }

    public static string RemoveExtension(string filePath)
    {
      if(filePath == null)
        return null;

      // Cuts at the last dot, so 'a.b.txt' gives 'a.b' and a name with no dot is returned
      // unchanged.
      int container = filePath.LastIndexOf('.');
      return container < 0 ? filePath : filePath.Substring(0, container);
    }

    public static void RevokeFileSecurity(WindowsIdentity identity, string path,
                                          FileSystemRights rights, AccessControlType control)
    {
      // Mirrors GrantFileSecurity: RemoveAccessRule drops the matching rights for that account and
      // access type, then the ACL is written back.
      var rule = new FileSystemAccessRule(identity.Name, rights, control);
      FileSecurity security;
      if(File.Exists(path))
      {
        security = File.GetAccessControl(path);
        security.RemoveAccessRule(rule);
        File.SetAccessControl(path, security);
      }
      else
      {
        DirectorySecurity dirSecurity = Directory.GetAccessControl(path);
        dirSecurity.RemoveAccessRule(rule);
        Directory.SetAccessControl(path, dirSecurity);
      }
    }

    public static string SanitizeFileName(string name)
    {
      if(string.IsNullOrEmpty(name))
        return name;
      string sanitized = "";
      // Keeps letters (any Unicode letter), digits, spaces, dots and hyphens, so 'my/file?.txt'
      // becomes 'myfile.txt'. A name made only of other characters becomes an empty string.
      foreach(char c in name)
        if(Char.IsLetter(c) || Char.IsDigit(c) || " .-".Contains(c))
          sanitized += c;

      return sanitized;
    }

    public static void WriteFileToStream(string fullPath, Stream stream)
    {
      using(var fromStream = File.OpenRead(fullPath))
      {
        // The whole file is buffered in memory at once, sized from the stream length.
        var fileContents = new byte[fromStream.Length];
        fromStream.Read(fileContents, 0, fileContents.Length);
        stream.Write(fileContents, 0, fileContents.Length);
        fromStream.Close();
      }
    }

    public static void WriteNewFile(string fileName, string text)
    {
      // Passing append as false overwrites any existing file, and WriteLine adds a trailing
      // newline after the text.
      var file = new StreamWriter(fileName, false);
      file.WriteLine(text);
      file.Flush();
      file.Close();
    }

    public static void WriteNewFile(string fileName, byte[] contents)
    {
      // FileMode.CreateNew throws IOException if the file already exists instead of overwriting
      // it.
      using(var stream = new FileStream(fileName, FileMode.CreateNew))
      {
        stream.Write(contents, 0, contents.Length);
        stream.Flush();
        stream.Close();
      }
    }

    public static void WriteNewFileAndLeaveOpen(FileStream fileStream, string text)
    {
      // The writer is flushed but not disposed, because disposing it would close fileStream. The
      // text lands at the stream's current position.
      var writer = new StreamWriter(fileStream);
      writer.WriteLine(text);
      writer.Flush();
    }

    public static void WriteNewFileNoExtraCarriageReturn(string fileName, string text /* no extra /r/n at the end*/)
    {
      // Same as the text overload of WriteNewFile but uses Write, so the file holds exactly the
      // text with no newline appended.
      using(var file = new StreamWriter(fileName, false))
      {
        file.Write(text);
        file.Flush();
        file.Close();
      }
    }

    public static Stream WriteNewFileStream(string applicationPhysicalTempDirectory, string contents)
    {
      // The stream is a delete-on-close temporary left positioned after the written bytes, so a
      // caller reading it back must seek to the start first. Closing it deletes the file.
      var fileStream = GetTemporaryFileStream(applicationPhysicalTempDirectory);
      char[] charArray = contents.ToCharArray();
      // ASCII encoding writes one byte per character.
      byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(charArray);
      fileStream.Write(byteArray, 0, byteArray.Length);
      return fileStream;
    }

    public static void WriteStreamToFile(string fullPath, Stream stream)
    {
      // File.Create needs the parent folder to exist; it also truncates any existing file at
      // fullPath.
      EnsureParentExist(fullPath); // Make sure the file directory exists
      using(FileStream fileStream = File.Create(fullPath))
      {
        const int bufferSize = 2048;
        var buffer = new byte[bufferSize];
        // Copies in 2048-byte chunks from the source's current position until Read returns 0 at
        // end of stream. Each write uses only the count actually read.
        while(true)
        {
          int number = stream.Read(buffer, 0, bufferSize);
          if (number == 0)
            break;

          fileStream.Write(buffer, 0, number);
        }
      }
    }

    public static string WriteTemporaryFile(string applicationPhysicalTempDirectory, string fileText)
    {
      // Unlike GetTemporaryFileStream, this file persists, and the returned path is the caller's
      // to delete.
      string fileName = GetTemporaryFileName(applicationPhysicalTempDirectory);
      WriteNewFile(fileName, fileText);
      return fileName;
    }

    public static string WriteTemporaryFile(string applicationPhysicalTempDirectory, Stream fileStream)
    {
      // Copies the stream into a new temporary file and returns its path; the source stream is not
      // closed.
      string fileName = GetTemporaryFileName(applicationPhysicalTempDirectory);
      WriteStreamToFile(fileName, fileStream);
      return fileName;
    }
  }
}
