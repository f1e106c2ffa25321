using System.IO;
using System.Xml.Schema;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Xml
{

    /// <summary>
    /// Validates an XML data file against a compiled XML schema set.
    /// </summary>
    public sealed class XmlValidator
    {
        private readonly XmlSchemaSet _schemaSet;
        
        private bool _isValid = true;

        private string _validationError;

        private string _validationWarning;
        
        private readonly string _xmlDataFile;

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
        }

        public string ValidationError
        {
            get { return _validationError; }
        }

        public string ValidationWarning
        {
            get { return _validationWarning; }
        }
        

        /// <summary>
        /// Initializes the validator with a schema compiler and the data file to validate.
        /// </summary>
        /// <param name="schemaCompiler">The compiler that supplies the schema set.</param>
        /// <param name="xmlDataFile">The XML data file to be validated.</param>
        public XmlValidator(SchemaSetCompiler schemaCompiler, string xmlDataFile)
        {
            XmlSchemaSet compiledSchemaSet = schemaCompiler.GetCompiledSchemaSet();
            // Schema errors are carried over so Validate can skip the data file when the schema
            // itself failed.
            _isValid = schemaCompiler.IsValid;
            _validationError = schemaCompiler.ValidationError;
            _validationWarning = schemaCompiler.ValidationWarning;
            
            _schemaSet = compiledSchemaSet;
            _xmlDataFile = xmlDataFile;
        }

        public XmlValidator(string schemaFile, string xmlDataFile) : 
            this( new SchemaSetCompiler(schemaFile), xmlDataFile ) {}

        /// <summary>
        /// This method should be called after instantiating the <see cref="XmlValidator"/>. It reads
        /// the whole data file, recording validation errors and warnings.
        /// </summary>
        public void Validate()
        {
            // Nothing is read if the schema or an earlier run has already reported an error.
            if (!_isValid) return;
            
            // FileShare.None means the file cannot be opened for writing or reading by others
            // while it is validated.
            using ( var fileStream = new FileStream(
                            _xmlDataFile, 
                            FileMode.Open, 
                            FileAccess.Read, 
                            FileShare.None, 
                            8040))
            {
                System.Xml.XmlReader reader =
                    XmlUtils.GetSchemaValidatingXmlReader(
                        fileStream, 
                        _schemaSet, 
                        ValidationEventHandle);

                while (reader.Read()) ;
            }
        }

        private void ValidationEventHandle(object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Error)
            {
                _isValid = false;
                // Only the latest data error is kept; earlier messages are replaced.
                _validationError = "Xml Data ERROR: " + args.Message;
            }
            else
            {
                _validationWarning = "Xml Data WARNING: " + args.Message;
            }
        }
    }
}
