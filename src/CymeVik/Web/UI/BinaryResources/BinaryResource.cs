/*
 * Acts as the base for every stream-backed download that the binary resource handler serves. A
 * subclass constructor fills _fileName and _stream, and can change _forceAttachment or
 * ShouldCloseStream. The handler then reads FileName, Stream and ForceAttachment and calls Close
 * when it is done. User and customer ids are read from the current principal on each access, not
 * stored.
 */
using System.IO;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public abstract class BinaryResource : IBinaryResource
    {
        protected string _fileName;
        /// <summary>
        /// Defaults to true, so a download is offered as an attachment unless a subclass changes
        /// it.
        /// </summary>
        protected bool _forceAttachment = true;
        private readonly ParameterCollection _parameters;
        private SessionManager _sessionManager;

        protected Stream _stream;
        /// <summary>
        /// Defaults to true, so Close closes the stream unless a subclass clears the flag for a
        /// stream it does not own.
        /// </summary>
        private bool _shouldCloseStream = true;

        public int CustomerId => CymeVikPrincipal.Current.Session.CustomerId;
        public string FileName => _fileName;
        public bool ForceAttachment => _forceAttachment;

        public ParameterCollection Parameters => _parameters;
        /// <summary>
        /// Null when the request has no ProjectId parameter; some subclasses check HasValue, others
        /// call Value or GetValueOrDefault.
        /// </summary>
        public int? ProjectId => Parameters.Get<int?>("ProjectId");
        public Stream Stream => _stream;
        public int UserId => CymeVikPrincipal.Current.UserId;

        /// <summary>
        /// Created on first use and reused for the life of this resource.
        /// </summary>
        protected SessionManager SessionManager
        {
            get
            {
                if(_sessionManager == null) { _sessionManager = new SessionManager(); }

                return _sessionManager;
            }
        }

        protected bool ShouldCloseStream
        {
            get => _shouldCloseStream;

            set => _shouldCloseStream = value;
        }

        protected BinaryResource(ParameterCollection parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Called by the handler in its finally block; a resource that set ShouldCloseStream to
        /// false leaves its stream open.
        /// </summary>
        public void Close()
        {
            if (ShouldCloseStream)
            {
                Stream.Close();
            }
        }
    }
}
