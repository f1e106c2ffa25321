/*
 * Hands an already-written stream to SharpZipLib as an IStaticDataSource: GetSource returns that
 * same stream each time, and CloseStream closes it.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public class InMemoryZipDataSource : IStaticDataSource
    {
        private readonly Stream _stream;

        public InMemoryZipDataSource(Stream inputStream)
        {
            _stream = inputStream;
        }

        public Stream GetSource()
        {
            return _stream;
        }

	    public void CloseStream()
	    {
		    _stream.Close();
	    }

    }
}
