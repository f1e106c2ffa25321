/*
 * Results of a portal import: the resulting portal values, which can be null when validation
 * fails, and the list of changes.
 */
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Portals {
	public class PortalImportResults : ImportResults {

		public IList<PortalImportChange> Changes { get; set; }

		public PortalImportValue Portal { get; private set; }

		public PortalImportResults(PortalImportValue portal, Importer importer) : base(importer) {
			Portal = portal;
		}
	}
}
