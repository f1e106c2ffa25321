using System.IO;
using System.Text;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// Provides a string writer that uses a custom encoding
    /// </summary>
    public class EncodedStringWriter : StringWriter
    {
        private Encoding _encoding;

        /// <summary>
        /// Initializes a new instance of the EncodedStringWriter class
        /// with the specified encoding

        /// </summary>

        public EncodedStringWriter(Encoding encoding)
        {
            _encoding = encoding;
        }


        /// <summary>

        /// Gets the Encoding in which the output is written
        /// </summary>

        public override Encoding Encoding
        {
            get
            {
                return _encoding;

            }

        }

    }
}
