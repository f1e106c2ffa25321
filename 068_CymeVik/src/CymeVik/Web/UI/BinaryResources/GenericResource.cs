using System.IO;

namespace CymeVik.Web.UI.BinaryResources
{
    /// <summary>
    /// This is a generic binary resource that should most commonly be used for storing files that
    /// do not are not uploads of a specific resource being used.  For instance, a generic pdf
    /// or docx file that cannot fit into any other fields.
    /// </summary>
    public class GenericResource : IBinaryResource
    {
        /// <summary>
        /// The stream is held, not copied. Its lifetime belongs to whoever created it.
        /// </summary>
        private readonly string _fileName;
        private readonly bool _forceAttachment;
        private readonly Stream _stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericResource"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="forceAttachment">if set to <c>true</c> [force attachment].</param>
        public GenericResource(Stream stream, string fileName, bool forceAttachment)
        {
            _forceAttachment = forceAttachment;
            _stream = stream;
            _fileName = fileName;
        }

        #region IBinaryResource Members

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Gets a value indicating whether [force attachment].
        /// </summary>
        /// <value><c>true</c> if [force attachment]; otherwise, <c>false</c>.</value>
        public bool ForceAttachment
        {
            get { return _forceAttachment; }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <value>The stream.</value>
        public Stream Stream
        {
            get { return _stream; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
        }

        #endregion
    }
}
