// Stand-in for Telerik's upload control (Telerik.Web.UI, Telerik.Web.UI.Upload), written from the
// project's calls; not the vendor's code. It renders an <input type="file"> and hands the files
// posted under its name back as UploadedFiles.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI.Upload
{
    /// <summary>Event data naming an uploaded file.</summary>
    public class UploadedFileEventArgs : EventArgs
    {
        public UploadedFileEventArgs(UploadedFile file)
        {
            File = file;
        }

        public UploadedFile File { get; private set; }
    }

    public delegate void UploadedFileEventHandler(object sender, UploadedFileEventArgs e);
}

namespace Telerik.Web.UI
{
    /// <summary>A file posted through a RadUpload.</summary>
    public class UploadedFile
    {
        private readonly HttpPostedFile _file;

        internal UploadedFile(HttpPostedFile file)
        {
            _file = file;
        }

        public string FileName
        {
            get { return Path.GetFileName(_file.FileName); }
        }

        public Stream InputStream
        {
            get { return _file.InputStream; }
        }
    }

    public class UploadedFileCollection : ReadOnlyCollection<UploadedFile>
    {
        internal UploadedFileCollection(IList<UploadedFile> files) : base(files)
        {
        }
    }

    public class RadUpload : WebControl
    {
        private UploadedFileCollection _uploadedFiles;

        public RadUpload() : base(HtmlTextWriterTag.Input)
        {
        }

        /// <summary>
        /// Raised by the vendor's control when a file saved to its target folder is already there;
        /// this control saves nothing itself, so the event is never raised.
        /// </summary>
        public event Telerik.Web.UI.Upload.UploadedFileEventHandler FileExists;

        /// <summary>The non-empty files posted under this control's name.</summary>
        public UploadedFileCollection UploadedFiles
        {
            get
            {
                if (_uploadedFiles == null)
                {
                    var files = new List<UploadedFile>();
                    if (Page != null && Page.IsPostBack)
                    {
                        HttpFileCollection posted = Page.Request.Files;
                        for (int i = 0; i < posted.Count; i++)
                        {
                            if (posted.GetKey(i) == UniqueID && !string.IsNullOrEmpty(posted[i].FileName))
                            {
                                files.Add(new UploadedFile(posted[i]));
                            }
                        }
                    }
                    _uploadedFiles = new UploadedFileCollection(files);
                }
                return _uploadedFiles;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Files are only posted by a multipart form.
            if (Page != null && Page.Form != null)
            {
                Page.Form.Enctype = "multipart/form-data";
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }
    }
}
