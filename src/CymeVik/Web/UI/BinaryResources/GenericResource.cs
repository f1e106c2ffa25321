/*
 * Wraps a stream, file name and attachment flag that were made elsewhere, such as a rendered
 * report, into an IBinaryResource. Close is empty, so this class never closes the stream it holds.
 */
using System.IO;

namespace CymeVik.Web.UI.BinaryResources
{
    public class GenericResource : IBinaryResource
    {
        private readonly string _fileName;
        private readonly bool _forceAttachment;
        private readonly Stream _stream;

        public string FileName => _fileName;

        public bool ForceAttachment => _forceAttachment;

        public Stream Stream => _stream;

        public GenericResource(Stream stream, string fileName, bool forceAttachment)
        {
            _forceAttachment = forceAttachment;
            _stream = stream;
            _fileName = fileName;
        }

        public void Close()
        {

        }
    }
}
