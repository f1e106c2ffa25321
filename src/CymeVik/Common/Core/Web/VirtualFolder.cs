/*
 * Wraps an IIS metabase entry for a virtual directory together with its application pool and web
 * site. Initialize walks up from the entry to the ROOT node, keeps that node for Delete, and gets
 * the site from ROOT's parent. Create deletes any existing entry, builds a new one through
 * VirtualDirectory, then syncs the pool. WebSite must be set before Create or Save when no
 * existing entry was passed in.
 */
using System;
using System.DirectoryServices;
namespace CymeVik.Common.Core.Web
{
    [Obsolete]
    public class VirtualFolder
    {
        private ApplicationPool2 _applicationPool;
        private string _dotNetVersion;
        private string _physicalPath;
        private DirectoryEntry _rootEntry;

        private DirectoryEntry _virtualFolderEntry;
        private WebSiteEntry _webSite;

        public ApplicationPool2 ApplicationPool
        {
            get { return _applicationPool; }
            set
            {
                _applicationPool = value;
                // The value is always cached, but it is written to the metabase only once an entry
                // exists.
                if (_virtualFolderEntry == null)
                    return;
                _virtualFolderEntry.InvokeSet("AppPoolId", _applicationPool.Name);
                _virtualFolderEntry.CommitChanges();
            }
        }

        public string DotNetVersion
        {
            get
            {
                // Null results are not cached, so when aspnet_regiis is missing the lookup runs
                // again on every read; an absent entry caches "".
                if (_dotNetVersion == null)
                    if (_virtualFolderEntry == null)
                        _dotNetVersion = "";
                    else
                        _dotNetVersion = IisEnvironment.GetVirtualFolderDotNetVersion(_virtualFolderEntry.Name);
                return _dotNetVersion;
            }
        }

        public DirectoryEntry VirtualFolderEntry
        {
            get { return _virtualFolderEntry; }
        }

        public WebSiteEntry WebSite
        {
            get { return _webSite; }
            set { _webSite = value; }
        }



        public VirtualFolder(string physicalPath, DirectoryEntry virtualFolderEntry)
        {
            _physicalPath = physicalPath;
            _virtualFolderEntry = virtualFolderEntry;
            // With no entry, the pool stays null and Initialize leaves WebSite unset.
            if (_virtualFolderEntry != null)
                _applicationPool = ApplicationPool2.GetPool((string)_virtualFolderEntry.Properties["AppPoolId"].Value);
            Initialize();
        }

        public void Create(string virtualFolderName)
        {
            Delete();
            VirtualDirectory vdir = new VirtualDirectory();
            vdir.IISPath = WebSite.IisPath + "/ROOT";
            // After Delete this is always null, so a fresh entry is created.
            vdir.VDir = _virtualFolderEntry;
            vdir.Path = _physicalPath;
            vdir.Virtual = virtualFolderName;
            vdir.CreateVirtual();
            _virtualFolderEntry = vdir.VDir;
            // Delete clears the pool when an entry existed, so a pool is reapplied only if it was
            // set while no entry existed; otherwise the pool IIS assigned is read back.
            if (ApplicationPool == null)
            {
                string newPool = (string)_virtualFolderEntry.InvokeGet("AppPoolId");
                _applicationPool = ApplicationPool2.GetPool(newPool);
            }
            else
            {
                SetApplicationPool(ApplicationPool.Name);
            }
            Initialize();
        }

        public void Delete()
        {
            // Relies on _rootEntry found by Initialize; clearing both fields makes a later Create
            // start fresh.
            if (_virtualFolderEntry != null)
            {
                _rootEntry.Children.Remove(_virtualFolderEntry);
                _rootEntry.CommitChanges();
                _virtualFolderEntry = null;
                _applicationPool = null;
            }
        }

        public void Save()
        {
            VirtualDirectory vdir = new VirtualDirectory();
            // Needs WebSite set.
            vdir.IISPath = WebSite.IisPath + "/ROOT";
            vdir.SaveVirtualDirectory();
        }

        public void SetApplicationPool(string name)
        {
            _virtualFolderEntry.InvokeSet("AppPoolId", name);
            _virtualFolderEntry.CommitChanges();
            // Re-reads the pool by name after committing, so the cached pool matches what was
            // written.
            _applicationPool = ApplicationPool2.GetPool(name);
        }

        private void Initialize()
        {
            // Walks up the Parent chain until it reaches a node named ROOT; if none exists,
            // _rootEntry ends null and WebSite keeps its previous value.
            _rootEntry = VirtualFolderEntry;
            while (_rootEntry != null && _rootEntry.Name != "ROOT")
                _rootEntry = _rootEntry.Parent;

            if (_rootEntry != null)
            {
                VirtualDirectory vdir = new VirtualDirectory();
                _webSite = vdir.GetWebSite(_rootEntry.Parent.Path);
            }
        }
    }
}
