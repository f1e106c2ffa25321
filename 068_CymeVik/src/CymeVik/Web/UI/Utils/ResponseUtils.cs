/*
 * HTTP helpers for sending files and streams to the browser and for conditional-request caching.
 * SetCacheParameters stamps the response with an ETag from GetETag, a last-modified time, and
 * private, immediately expiring caching. It then calls IsFileModified and answers with 304 when
 * the request's validators still match, returning false so the caller skips the body. The
 * WriteStreamToResponse overloads send a stream in chunks with buffering off and stop as soon as
 * the client disconnects; the longer ones first clear the response and set type and disposition
 * headers. IsFileModified and SetCacheParameters read HttpContext.Current, so they work only
 * during a request.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;

namespace CymeVik.Web.UI.Utils
{
    public class ResponseUtils
    {
        public static string GetETag(string key, System.DateTime timestamp)
        {
            // The timestamp is appended in its default string form, so the tag changes whenever
            // the key or the formatted time does.
            string fullKey = key + timestamp;
            
            byte[] data = Encoding.UTF8.GetBytes(fullKey);
            MD5 md5 = MD5.Create();
            // MD5 gives 16 bytes, printed as 32 hex digits once the dashes are removed, then
            // wrapped in quotes as an HTTP entity tag.
            string etag = System.BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
            etag = "\"" + etag + "\"";

            return etag;
        }


        public static bool IsFileModified(string eTag, System.DateTime lastModifiedTime)
        {
            HttpRequest request = HttpContext.Current.Request;
            
            //Get the If-Modified-Since header and get the time difference in seconds
            if (request.Headers["If-Modified-Since"] != null)
            {
                // The header is read with DateTime.Parse, so a value it cannot parse throws here.
                System.DateTime ifModifiedSince = System.DateTime.Parse(request.Headers["If-Modified-Since"]);
                // A positive difference means the server copy is newer than the browser's; only a
                // gap over one second counts, so 2.5 seconds returns true.
                double diff = (lastModifiedTime - ifModifiedSince).TotalSeconds;

                //The difference between the cached file header and the server file header will always be between 0.75 and 0.8 seconds
                return diff > 1;
            }
            // If-None-Match is checked only when If-Modified-Since is absent, and any tag other
            // than an exact match counts as modified.
            if (request.Headers["If-None-Match"] != null)
            {
                return request.Headers["If-None-Match"] != eTag;
            }

            // With neither validator present, the file is treated as modified.
            return true;
        }


        // #16781 - No browser caching of document versions
        // could also use HttpResponse.Cache.VaryByHeaders["ETag"] 
        public static bool SetCacheParameters(string eTag, System.DateTime lastChangeDate)
        {
            HttpResponse response = HttpContext.Current.Response;

            // Expiring now, with private cacheability, makes the browser revalidate each time,
            // sending back the ETag and last-modified values set here.
            response.Cache.SetExpires(System.DateTime.Now);
            response.Cache.SetETag(eTag);
            response.Cache.SetCacheability(HttpCacheability.Private);
            response.Cache.SetLastModified(lastChangeDate);

            // Check if this is a new file or not
            if (!IsFileModified(eTag, lastChangeDate))
            {
                // A 304 with zero length tells the browser to use its cached copy; the false
                // return tells the caller not to write the body.
                response.StatusCode = 304;
                response.StatusDescription = "Not Modified";
                response.AddHeader("Content-Length", "0");

                return false;
            }
            return true;
        }

        public static void WriteFileToResponse(HttpResponse response, string downloadName, string fullFileName, bool forceAttachment)
        {
            response.Clear();

            // A missing file writes a plain text message into the cleared response instead of
            // throwing.
            if (!File.Exists(fullFileName))
            {
                response.Write("COULD NOT FIND FILE: " + fullFileName);
                return;
            }

            // The file stream is disposed here, because the stream writer leaves streams open.
            using (FileStream fileStream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
            {
                WriteStreamToResponse(response, downloadName, fileStream, forceAttachment);
            }
        }

        public static void WriteStreamToResponse(HttpResponse response, string fileName, Stream stream, bool forceAttachment)
        {
            // The mime type is derived from the file name before delegating to the full overload.
            WriteStreamToResponse(response, fileName, stream, HttpUtils.GetMimeType(fileName), forceAttachment);
        }

        public static void WriteStreamToResponse(HttpResponse response, string fileName, Stream stream, string mimeType, bool forceAttachment)
        {
            // Clear any previous output to the stream.
            response.Clear();
            // The stream must support seeking: it is rewound and its Length is read, so the whole
            // stream is sent no matter where the caller left its position.
            stream.Position = 0;
            long bytesRemaining = stream.Length;
            
            // Ensure that we got something valid for mime type.
            mimeType = (mimeType ?? "application/octet-stream");
            response.ContentType = mimeType;
            // With buffering off, each flushed chunk goes to the client at once instead of the
            // whole body being held first.
            response.BufferOutput = false;

            // Check if the content should be forced to an attachment,
            // otherwise the browser may try to display it inline.
            if (forceAttachment)
                response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            else
                response.AddHeader("Content-Disposition", "filename=\"" + fileName + "\"");

            // Content-Length can be sent up front here because the stream's length is known.
            response.AddHeader("Content-Length", stream.Length.ToString());

            // Stream 8 KB at a time
            byte[] byteBuffer = new byte[8040];
            int bytesRead;

            while (bytesRemaining > 0)
            {
                // A disconnected client ends the copy early, and the rest of the stream is left
                // unread.
                if (response.IsClientConnected)
                {
                    bytesRead = stream.Read(byteBuffer, 0, byteBuffer.Length);
                    // A read of zero bytes ends the loop even if Length promised more.
                    if (bytesRead == 0)
                        return;
                    // BinaryWrite sends the whole array, so a short read shrinks the buffer to the
                    // bytes read: a 100-byte tail leaves a 100-byte buffer.
                    if (bytesRead < 8040)
                    {
                        System.Array.Resize(ref byteBuffer, bytesRead);
                    }

                    response.BinaryWrite(byteBuffer);
                    response.Flush();

                    bytesRemaining -= bytesRead;
                }
                else
                    return;
            }
        }


        public static void WriteStreamToResponse(HttpResponse response, Stream stream)
        {
            // Unlike the overload above, this one neither clears the response nor rewinds the
            // stream, and it sets no content type or disposition.
            response.BufferOutput = false;

            byte[] byteBuffer = new byte[8040];
            // Reading runs from the stream's current position until a read returns zero, so the
            // stream's length never has to be known.
            int bytesRead = stream.Read(byteBuffer, 0, byteBuffer.Length);
            int totalBytesRead = 0;

            while (bytesRead > 0)
            {
                if (response.IsClientConnected)
                {
                    totalBytesRead += bytesRead;

                    // The same shrink as above, so BinaryWrite sends only the bytes just read.
                    if (bytesRead < byteBuffer.Length)
                    {
                        System.Array.Resize(ref byteBuffer, bytesRead);
                    }

                    response.BinaryWrite(byteBuffer);
                    response.Flush();

                    bytesRead = stream.Read(byteBuffer, 0, byteBuffer.Length);
                }
                else
                    break;
            }

            // The length is only known after the body has been flushed, so the header is added
            // only when nothing was sent.
            if (totalBytesRead == 0)
                response.AddHeader("Content-Length", totalBytesRead.ToString());
        }

        /// <summary>
        /// Only static members are exposed, so no instance is ever made.
        /// </summary>
        private ResponseUtils()
        {
        }
    }
}
