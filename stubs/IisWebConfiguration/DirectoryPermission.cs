// Stand-in for the IIS web-configuration classes that CymeVik.Common.Core.Web (ApplicationPool2.cs)
// uses from the global namespace without shipping them: a file-system permission for one account on
// one folder, applied as an NTFS access rule. Where the file system has no such ACLs, as here, SetAcl
// fails softly: it returns false and says why in ErrorMessage. Written for this project from the calls
// its code makes; it is not a vendor's code.
using System;
using System.IO;
using System.Security.AccessControl;
using System.Xml.Serialization;

/// <summary>Read ("R") or full ("F") access for an account on a folder and everything under it.</summary>
public class DirectoryPermission
{
    public DirectoryPermission()
    {
        ErrorMessage = "";
    }

    public DirectoryPermission(string path, string username, string rights)
        : this()
    {
        Path = path;
        Username = username;
        Rights = rights;
    }

    public string Path { get; set; }

    public string Username { get; set; }

    /// <summary>"F" for full control; anything else ("R") for read and execute.</summary>
    public string Rights { get; set; }

    [XmlIgnore]
    public string ErrorMessage { get; private set; }

    public bool SetAcl()
    {
        try
        {
            var rights = Rights == "F" ? FileSystemRights.FullControl : FileSystemRights.ReadAndExecute;
            var directory = new DirectoryInfo(Path);
            var security = directory.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(Username, rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            directory.SetAccessControl(security);
            return true;
        }
        catch (Exception ex)
        {
            ErrorMessage = "Unable to set permissions for " + Username + " on " + Path + ": " + ex.Message;
            return false;
        }
    }
}
