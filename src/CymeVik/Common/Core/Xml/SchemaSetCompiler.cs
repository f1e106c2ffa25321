/*
 * Compiles a set of XML schema files on first request and caches the resulting XmlSchemaSet.
 * Errors and warnings raised while adding and compiling go to a handler that clears IsValid and
 * keeps only the latest message of each kind. IsValid and the messages reflect the schemas only
 * after GetCompiledSchemaSet has run; XmlValidator reads them right after calling it.
 */
using System.Xml.Schema;

namespace CymeVik.Common.Core.Xml
{
    /// <summary>
    /// Inspects and compiles the XML Schema, set
    /// </summary>
    public class SchemaSetCompiler
    {
        #region Fields (5) 

        private XmlSchemaSet _compiledSchema;

        private readonly string[] _schemaFiles;


        /// <summary>
        /// Starts true and is only ever set false, by the handler; nothing resets it.
        /// </summary>
        private bool _isValid = true;

        private string _validationError;


        private string _validationWarning;

        #endregion Fields 

        #region Properties (3) 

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

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Initializes the compiler with the schema files to compile.
        /// </summary>
        /// <param name="schemaFiles">The schema files that contain the rules for validating the XML data file.</param>
        public SchemaSetCompiler(params string[] schemaFiles)
        {
            _schemaFiles = schemaFiles;
        }

        #endregion Constructors 

        #region Methods (1) 


        public XmlSchemaSet GetCompiledSchemaSet()
        {
            // Later calls return the cached set without recompiling, so no new events fire and the
            // state from the first compile stays.
            if (_compiledSchema == null)
            {
                var schemaSet = new XmlSchemaSet();
                schemaSet.ValidationEventHandler += SchemaValidationEventHandle;
                foreach (string schemaFile in _schemaFiles)
                {
                    // A null target namespace takes the namespace from each schema file itself;
                    // with the handler attached, schema problems are reported to
                    // SchemaValidationEventHandle.
                    schemaSet.Add(null, schemaFile);
                }
                schemaSet.Compile();
                _compiledSchema = schemaSet;
            }
            return _compiledSchema;
        }

        #endregion Methods 

        private void SchemaValidationEventHandle(object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Error)
            {
                _isValid = false;
                // Each new error overwrites the previous one, so only the last error message is
                // kept.
                _validationError = "Schema ERROR: " + args.Message;
            }
            else
            {
                _validationWarning = "Schema WARNING: " + args.Message;
            }
        }
    }
}
