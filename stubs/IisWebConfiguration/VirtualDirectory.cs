// Stand-in for the IIS web-configuration classes that CymeVik.Common.Core.Web (ApplicationPool2.cs,
// VirtualFolder.cs) uses from the global namespace without shipping them. It creates, reads and saves
// an IIS virtual directory through the IIS metabase (ADSI "IIS://" paths, System.DirectoryServices);
// where there is no IIS, as here, each call fails softly: it returns false and says why in
// ErrorMessage. Written for this project from the calls its code makes; it is not a vendor's code.
using System;
using System.DirectoryServices;
using System.Xml.Serialization;

/// <summary>One IIS virtual directory: the metabase path of its parent, its name and its physical path.</summary>
public class VirtualDirectory
{
    public VirtualDirectory()
    {
        IISPath = "IIS://localhost/W3SVC/1/ROOT";
        Virtual = "";
        Path = "";
        ErrorMessage = "";
        ServerType = WebServerKind.Unknown;
    }

    /// <summary>Metabase path of the parent the virtual directory lives under, such as IIS://localhost/W3SVC/1/ROOT.</summary>
    public string IISPath { get; set; }

    /// <summary>Name of the virtual directory; empty for none.</summary>
    public string Virtual { get; set; }

    /// <summary>Physical path the virtual directory points at.</summary>
    public string Path { get; set; }

    /// <summary>The metabase entry of the virtual directory, once created or read.</summary>
    [XmlIgnore]
    public DirectoryEntry VDir { get; set; }

    /// <summary>Anonymous user of the virtual directory, read by GetVirtual.</summary>
    [XmlIgnore]
    public string AnonymousUserName { get; private set; }

    /// <summary>The IIS version found by GetVirtual; Unknown until then.</summary>
    [XmlIgnore]
    public WebServerKind ServerType { get; private set; }

    [XmlIgnore]
    public string ErrorMessage { get; private set; }

    /// <summary>Creates the virtual directory (or updates VDir when set) as a script-enabled application.</summary>
    public bool CreateVirtual()
    {
        try
        {
            if (VDir == null)
            {
                using (var parent = new DirectoryEntry(IISPath))
                    VDir = parent.Children.Add(Virtual, "IIsWebVirtualDir");
            }
            VDir.Properties["Path"].Value = Path;
            VDir.Properties["AccessRead"].Value = true;
            VDir.Properties["AccessScript"].Value = true;
            VDir.CommitChanges();
            VDir.Invoke("AppCreate", true);
            VDir.CommitChanges();
            return true;
        }
        catch (Exception ex)
        {
            return Fail("Unable to create virtual directory " + Virtual, ex);
        }
    }

    public bool GetVirtual()
    {
        return GetVirtual(Virtual);
    }

    /// <summary>Reads the named virtual directory under IISPath (IISPath itself for an empty name).</summary>
    public bool GetVirtual(string virtualName)
    {
        try
        {
            var entry = new DirectoryEntry(EntryPath(virtualName));
            Path = (string)entry.Properties["Path"].Value;
            AnonymousUserName = (string)entry.Properties["AnonymousUserName"].Value;
            VDir = entry;
            ServerType = ReadServerType();
            return true;
        }
        catch (Exception ex)
        {
            return Fail("Unable to read virtual directory " + EntryPath(virtualName), ex);
        }
    }

    /// <summary>Writes the physical path back to the virtual directory's metabase entry.</summary>
    public bool SaveVirtualDirectory()
    {
        try
        {
            var entry = VDir ?? new DirectoryEntry(EntryPath(Virtual));
            if (!string.IsNullOrEmpty(Path))
                entry.Properties["Path"].Value = Path;
            entry.CommitChanges();
            VDir = entry;
            return true;
        }
        catch (Exception ex)
        {
            return Fail("Unable to save virtual directory " + EntryPath(Virtual), ex);
        }
    }

    /// <summary>The web site at the metabase path, such as IIS://localhost/W3SVC/1.</summary>
    public WebSiteEntry GetWebSite(string iisPath)
    {
        return new WebSiteEntry { IisPath = iisPath };
    }

    private string EntryPath(string virtualName)
    {
        return string.IsNullOrEmpty(virtualName) ? IISPath : IISPath + "/" + virtualName;
    }

    /// <summary>The major version in the W3SVC/Info entry of the server that IISPath names.</summary>
    private WebServerKind ReadServerType()
    {
        var w3svc = IISPath.IndexOf("/W3SVC", StringComparison.OrdinalIgnoreCase);
        if (w3svc < 0)
            return WebServerKind.Unknown;
        try
        {
            using (var info = new DirectoryEntry(IISPath.Substring(0, w3svc + 6) + "/Info"))
                return new WebServerKind("IIS" + Convert.ToInt32(info.Properties["MajorIISVersionNumber"].Value));
        }
        catch (Exception)
        {
            return WebServerKind.Unknown;
        }
    }

    private bool Fail(string message, Exception ex)
    {
        ErrorMessage = message + ": " + ex.Message;
        return false;
    }
}

/// <summary>An IIS web site, named by its metabase path.</summary>
public class WebSiteEntry
{
    public string IisPath { get; set; }
}

/// <summary>
/// The kind of web server, such as IIS6, by name. It compares equal to a value of any enum with the
/// same name, so callers can test it against their own server-type enum.
/// </summary>
public struct WebServerKind
{
    public static readonly WebServerKind Unknown = new WebServerKind("Unknown");

    private readonly string _name;

    public WebServerKind(string name)
    {
        _name = name;
    }

    public static bool operator ==(WebServerKind kind, Enum value)
    {
        return value != null && string.Equals(kind._name, value.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    public static bool operator !=(WebServerKind kind, Enum value)
    {
        return !(kind == value);
    }

    public override bool Equals(object obj)
    {
        return obj is WebServerKind && string.Equals(_name, ((WebServerKind)obj)._name, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
        return (_name ?? "").ToUpperInvariant().GetHashCode();
    }

    public override string ToString()
    {
        return _name;
    }
}
