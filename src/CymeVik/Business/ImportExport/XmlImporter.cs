/*
 * Importer for XML inputs. Import delegates to the subclass's ImportDocument, which reads the
 * lazily loaded Document parsed from the upgraded Stream.
 */
using System;
using System.Xml;

namespace CymeVik.Business.ImportExport
{
    public abstract class XmlImporter : Importer
    {
        private XmlDocument _document;
        public Exception DocumentLoadException { get; private set; }
        public XmlDocument Document
        {
            get
            {
                // A failed load is remembered, so later reads return null without retrying the
                // parse.
                if (_document == null && DocumentLoadException == null)
                {
                    LoadDocument();
                }
                return _document;
            }
        }

        private void LoadDocument()
        {
            try
            {
                _document = new XmlDocument();
                // With no resolver, external DTDs and entities that the file references are not
                // fetched.
                _document.XmlResolver = null;
                _document.Load(Stream);
            }
            catch (Exception ex)
            {
                _document = null;
                DocumentLoadException = ex;
            }
        }

        protected override ImportResults Import()
        {
            return ImportDocument();
        }

        protected abstract ImportResults ImportDocument();
    }
}
