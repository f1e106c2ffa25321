/*
 * Keeps a name and description. Each pair of differently cased properties reads and writes one
 * shared field, and the getters turn a stored null into "".
 */
namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
	public class VariableDefinition
	{
		private string _name;
		private string _description;

		public string Name
		{
			get { return _name ?? ""; }
			set { _name = value; }
		}

		public string name
		{
			get { return _name ?? ""; }
			set { _name = value; }
		}
		public string Description
		{
			get { return _description ?? ""; }
			set { _description = value; }
		}

		public string description
		{
			get { return _description ?? ""; }
			set { _description = value; }
		}
		public VariableDefinition(string name, string description)
		{
			_name = name;
			_description = description;
		}
	}
}
