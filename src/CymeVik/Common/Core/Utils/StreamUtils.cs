/*
 * Reads a seekable stream's whole content as text from the start, then rewinds it so that the
 * caller can read it again.
 */
using System.IO;

namespace CymeVik.Common.Core.Utils
{
    public static class StreamUtils
    {
        public static string GetString(this Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            // The StreamReader is not disposed, because disposing it would also close the stream
            // the caller keeps using.
            var content = new StreamReader(stream).ReadToEnd();
            stream.Seek(0, SeekOrigin.Begin);
            return content;
        }
    }
}
