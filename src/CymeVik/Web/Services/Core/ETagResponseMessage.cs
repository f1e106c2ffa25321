/*
 * Builds an HTTP response that carries an entity tag and answers 304 Not Modified when the
 * request's If-None-Match header already names that tag. Each constructor derives the tag from a
 * date, a date plus a count, or a row version. Initialize then stores the request, sets the cache
 * headers and picks the status, and the caller supplies the body through SetData.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;


namespace CymeVik.Web.Services.Core
{
	public class ETagResponseMessage<T>: HttpResponseMessage
		where T: class
	{
		private string _etag;
		private HttpRequestMessage _request;

		public bool Expired
		{
			// With no If-None-Match header, All over an empty set is true, so the response counts
			// as expired and keeps its default 200 status.
			get { return _request.Headers.IfNoneMatch.All(v => v.Tag != _etag); }
		}

		public ETagResponseMessage(HttpRequestMessage request)
		{
			Initialize(request, null);
		}

		
		public ETagResponseMessage(HttpRequestMessage request, DateTime? lastModifiedDate)
		{
			Initialize(request, CreateEtag(lastModifiedDate));
		}

		public ETagResponseMessage(HttpRequestMessage request, DateTime? lastModifiedDate, int count)
		{
			Initialize(request, CreateEtag(lastModifiedDate, count));
		}

		public ETagResponseMessage(HttpRequestMessage request, Binary version)
		{
			Initialize(request, CreateEtag(version));
		}


		public void SetData(T model) {
			Content = HttpUtils.GetContent<T>(_request, model);
		}

		private static string CreateEtag(DateTime? lastModifiedDate)
		{
			// The value is wrapped in double quotes because EntityTagHeaderValue rejects unquoted
			// tags. A null date falls back to DateTime.MinValue.
			return "\"" + (lastModifiedDate ?? DateTime.MinValue).ToUniversalTime().ToTimestamp() + "\"";
		}

		private static string CreateEtag(DateTime? lastModifiedDate, int count)
		{
			// With count 3 the tag is "3:" followed by the timestamp, so adding or removing items
			// changes the tag even when the latest date stays the same.
			return "\"" + count + ":" + (lastModifiedDate ?? DateTime.MinValue).ToUniversalTime().ToTimestamp() + "\"";
		}

		private static string CreateEtag(Binary version)
		{
			return "\"" + version + "\"";
		}

		private void Initialize(HttpRequestMessage request, string etag)
		{
			// The request must be stored before Expired is read two lines below, because Expired
			// reads the request's headers.
			_request = request;
			_etag = etag;

			SetCacheControl(etag);
			if (!Expired) StatusCode = HttpStatusCode.NotModified;
		}

		private void SetCacheControl(string etag)
		{
			Headers.CacheControl = new CacheControlHeaderValue();
			Headers.CacheControl.Private = true;
			Headers.CacheControl.MaxAge = TimeSpan.FromSeconds(2);
			Headers.CacheControl.NoCache = true;
			Headers.CacheControl.MustRevalidate = true;

			if (!string.IsNullOrEmpty(etag)) {
				Headers.ETag = new EntityTagHeaderValue(etag);
			}
		}
	}
}
