/*
 * Handles HTTP conditional caching and file downloads for the current request. GetETag and
 * IsFileModified feed SetCacheParameters, which sets the cache headers and turns a matching
 * request into an empty 304. The download methods clear the response, turn off output buffering
 * and send a file or stream in fixed 8040-byte chunks. The chunk loop flushes each chunk and stops
 * once the client disconnects.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.Security.AntiXss;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;

namespace CymeVik.Web.UI.Utils
{
    public static class ResponseUtils
    {
        #region Public Static Methods

        /// <summary>
        /// The tag is the MD5 of the key joined with the timestamp's string form, written as 32 hex
        /// characters without dashes and wrapped in quotes. Because timestamp.ToString() uses the
        /// current culture, the same time can give different tags under different cultures.
        /// </summary>
        public static string GetETag(string key, DateTime timestamp)
        {
            string input = key + timestamp.ToString();

            byte[] bytes = Encoding.UTF8.GetBytes(input);
            string result = BitConverter.ToString(new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(bytes)).Replace("-", "");
            result = "\"" + result + "\"";

            return result;
        }

        /// <summary>
        /// If-Modified-Since takes precedence over If-None-Match; with neither header present, the
        /// file counts as modified.
        /// </summary>
        public static bool IsFileModified(string eTag, DateTime lastModifiedTime)
        {
            HttpRequest request = HttpContext.Current.Request;

            // if we are given a modified-since header
            if (request.Headers["If-Modified-Since"] != null)
            {
                DateTime last = DateTime.Parse(request.Headers["If-Modified-Since"]);
                // A one-second tolerance is used. With a header of 10:00:00, a change at
                // 10:00:01.5 is 1.5 s later and counts as modified, while one at 10:00:00.9 does
                // not.
                return (lastModifiedTime - last).TotalSeconds > 1;
            }

            // otherwise use the e-tag
            if (request.Headers["If-None-Match"] != null)
            {
                // Compared as an exact string, so a list of tags or a weak tag never matches and
                // the file counts as modified.
                return request.Headers["If-None-Match"] != eTag;
            }

            return true;
        }

        /// <summary>
        /// The headers are set before the check, so a 304 reply still carries the ETag and
        /// Last-Modified. A false return tells the caller to send no body.
        /// </summary>
        public static bool SetCacheParameters(string eTag, DateTime lastChangeDate)
        {
            HttpResponse response = HttpContext.Current.Response;

            // always revalidate
            response.Cache.SetExpires(DateTime.Now);
            response.Cache.SetETag(eTag);
            response.Cache.SetCacheability(HttpCacheability.Private);
            response.Cache.SetLastModified(lastChangeDate);

            if (!IsFileModified(eTag, lastChangeDate))
            {
                response.StatusCode = 304;
                response.StatusDescription = "Not Modified";
                response.AddHeader("Content-Length", "0");
                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing file sends an HTML-encoded message naming the path in place of the content.
        /// The file stream is closed when the write finishes.
        /// </summary>
        public static void WriteFileToResponse(this HttpResponse response, string downloadName, string fullFileName, bool forceAttachment)
        {
            response.Clear();

            if (!File.Exists(fullFileName))
            {
                response.Write(AntiXssEncoder.HtmlEncode("COULD NOT FIND FILE: " + fullFileName, false));
                return;
            }

            using (var fs = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
            {
                WriteStreamToResponse(response, downloadName, fs, forceAttachment);
            }
        }

        public static void WriteStreamToResponse(HttpResponse response, string fileName, Stream stream, bool forceAttachment)
        {
            // The media type comes from the file name; a null result falls back to
            // application/octet-stream in the overload below.
            WriteStreamToResponse(response, fileName, stream, Common.Http.HttpUtils.GetMediaType(fileName), forceAttachment);
        }

        public static void WriteStreamToResponse(HttpResponse response, string fileName, Stream stream, string mediaType, bool forceAttachment)
        {
            response.Clear();
            // The stream must be seekable, and it is always sent from its start, whatever its
            // position was before the call.
            stream.Position = 0;
            long byteSize = stream.Length;

            mediaType = mediaType ?? "application/octet-stream";
            response.ContentType = mediaType;
            // With buffering off, each Flush sends its chunk at once instead of holding the whole
            // file in memory.
            response.BufferOutput = false;
            // Commas are removed, and the filename is quoted so spaces and semicolons do not
            // split it in the Content-Disposition header.
            fileName = fileName.Replace(",", "");

            if (forceAttachment)
            {
                response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            }
            else
            {
                response.AddHeader("Content-Disposition", "filename=\"" + fileName + "\"");
            }

            // Content-Length is the full stream length, since the whole stream is sent from
            // position zero.
            response.AddHeader("Content-Length", stream.Length.ToString(CultureInfo.InvariantCulture));

            int packSize = 8040; // read in chunks
            var packBytes = new byte[packSize];

            // The loop ends when the remaining count reaches zero, when the client has gone, or
            // when Read returns nothing.
            while (byteSize > 0)
            {
                if (!response.IsClientConnected)
                {
                    break;
                }

                int read = stream.Read(packBytes, 0, packBytes.Length);
                if (read == 0)
                {
                    break;
                }

                // The buffer shrinks to a short read so BinaryWrite sends only valid
                // bytes. It never grows back.
                if (read < packSize)
                {
                    Array.Resize(ref packBytes, read);
                }

                response.BinaryWrite(packBytes);
                response.Flush();
                byteSize = byteSize - read;
            }
        }

        /// <summary>
        /// Sends the stream from its current position with no Content-Type or Content-Disposition,
        /// reading until Read returns zero.
        /// </summary>
        public static void WriteStreamToResponse(HttpResponse response, Stream stream)
        {
            response.BufferOutput = false;

            int packSize = 8040; // read in chunks
            var packBytes = new byte[packSize];

            int read = stream.Read(packBytes, 0, packBytes.Length);
            int totalBytesRead = 0;

            while (read > 0)
            {
                if (!response.IsClientConnected)
                {
                    break;
                }

                totalBytesRead += read;

                if (read < packBytes.Length)
                {
                    Array.Resize(ref packBytes, read);
                }

                response.BinaryWrite(packBytes);
                response.Flush();

                read = stream.Read(packBytes, 0, packBytes.Length);
            }

            // Headers are sent with the first flushed chunk, so the length is added only when
            // nothing was sent.
            if (totalBytesRead == 0)
            {
                response.AddHeader("Content-Length", totalBytesRead.ToString());
            }
        }

        #endregion Public Static Methods
    }
}
