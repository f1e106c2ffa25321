/*
 * Immutable name and value pair that is added to a request as a header.
 */
namespace CymeVik.Common.Http.Client
{
	public class HttpHeader
	{
		public string Name { get; }
		public string Value { get; }

		public HttpHeader( string name, string value ) {
			Name = name;
			Value = value;
		}
	}
}
