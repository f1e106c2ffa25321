/*
 * Base for XML project importers; it keeps the customer id, user id and XML document given at
 * construction and exposes them to subclasses as read-only properties.
 */
using System.Xml;

namespace CymeVik.Business.Imports.ProjectImport
{
	public class XmlImporter
	{
		private readonly int _customerId;
		private readonly int _userId;

		protected XmlDocument Document { get; private set; }
		protected int CustomerId { get { return _customerId; } }
		protected int UserId { get { return _userId; } }

		public XmlImporter(int customerId, int userId, XmlDocument document)
		{
			_customerId = customerId;
			_userId = userId;
			Document = document;
		}
	}
}
