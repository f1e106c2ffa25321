using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// This custom data source wraps a memory stream so that it can be added
    /// to a zip file. The zip reads the stream when the update is committed,
    /// so the stream must stay open until then. Only close the stream after
    /// the file has been added.
    /// </summary>
    public class InMemoryZipDataSource : IStaticDataSource
    {
        /// <summary>
        /// This class does not create the stream, but CloseStream closes it.
        /// </summary>
        private readonly Stream _stream;

        /// <summary>
        /// Construct a new in memory zip data source over the given stream.
        /// </summary>
        public InMemoryZipDataSource(Stream inputStream)
        {
            _stream = inputStream;
        }

        /// <summary>
        /// The zip reads from the current position, so callers must rewind a stream they have
        /// written to before handing it over.
        /// </summary>
        public Stream GetSource()
        {
            return _stream;
        }

        /// <summary>
        /// Only close the output stream after the file is done being added.
        /// </summary>
        public void CloseStream()
        {
            _stream.Close();
        }
    }
}
