// Stand-in for the IIS Active DS COM library (namespace IISOle), which no registry serves: one MIME
// map entry (file extension and MIME type) as the IIS metabase's MimeMap list holds it, and the
// interface callers read the extension through. Written for this project from the calls its code
// makes; it is not the vendor's code.
namespace IISOle
{
    public interface IISMimeType
    {
        string Extension { get; set; }
    }

    public class MimeMapClass : IISMimeType
    {
        public string Extension { get; set; }

        public string MimeType { get; set; }
    }
}
