using System;
using System.IO;
using System.Xml;

namespace CymeVik.Business.ImportExport.Portals {
	/// <summary>
	/// Loads the upload as XML on first access to Document. A failed load is kept in
	/// DocumentLoadException, and no later access tries to load again.
	/// </summary>
	public abstract class XmlImporter : Importer {
		/// <summary>
		/// Returns the exception that occurred while trying to load the document.
		/// </summary>
		public Exception DocumentLoadException { get; private set; }

		private XmlDocument _document;
		/// <summary>
		/// Gets the XML document being imported.
		/// </summary>
		public XmlDocument Document {
			get {
				// lazy loads the document
				if (_document == null && DocumentLoadException == null)
					LoadDocument();
				return _document;
			}
		}

		#region Load Document

		void LoadDocument() {
			try {
				_document = new XmlDocument();
				// A null resolver stops the parser fetching external DTDs or entities that the
				// file refers to.
				_document.XmlResolver = null;
				_document.Load(Stream);
			} catch (Exception ex) {
				// clear the document and track the error
				_document = null;
				DocumentLoadException = ex;
			}
		}

		#endregion

		#region Import

		protected override ImportResults Import() {
			return ImportDocument();
		}

		protected abstract ImportResults ImportDocument();

		#endregion
	}
}
