/*
 * Base for a downloadable binary payload. A subclass constructor fills _fileName and _stream from
 * the ParameterCollection it receives. Callers then read FileName, Stream and ForceAttachment and
 * finally call Close. User and customer ids come from a SessionManager that is built on first use
 * and kept for the object's life. Close closes the stream only while ShouldCloseStream is true,
 * and a subclass can clear that flag when it does not own the stream.
 */
using System.IO;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.BinaryResources
{
    public abstract class BinaryResource : IBinaryResource
    {
        #region Fields (4) 

        protected string _fileName;
        /// <summary>
        /// Defaults to true, and no code here changes it, so only a subclass can turn it off.
        /// </summary>
        protected bool _forceAttachment = true;
        protected Stream _stream;
        bool _shouldCloseStream = true;
        private readonly ParameterCollection _parameters;
        private SessionManager _sessionManager;

        #endregion Fields 

        #region Constructors (1) 

        protected BinaryResource(ParameterCollection parameters)
        {
            _parameters = parameters;
        }

        #endregion Constructors 

        #region Properties (6) 

        public int CustomerId
        {
            get { return SessionManager.AuthorizationContext.CustomerId; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public bool ForceAttachment
        {
            get { return _forceAttachment; }
        }

        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public int? ProjectId
        {
            get { return Parameters.Get<int?>("ProjectId"); }
        }

        public Stream Stream
        {
            get { return _stream; }
        }

        public int UserId
        {
            get { return SessionManager.AuthorizationContext.UserId; }
        }

        protected SessionManager SessionManager
        {
            get
            {
                // Built on first access and reused on every later access.
                if (_sessionManager == null)
                    _sessionManager = new SessionManager();

                return _sessionManager;
            }
        }

        #endregion Properties 

        #region Properties (1) 

        protected bool ShouldCloseStream
        {
            get { return _shouldCloseStream; }
            set { _shouldCloseStream = value; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public void Close()
        {
            if (ShouldCloseStream)
            {
                // The subclass constructor must have set the stream, or this throws
                // NullReferenceException.
                Stream.Close();
            }
        }

        #endregion Methods 
    }
}
