/*
 * One report parameter's name, default, prompt and type tag, as read from reports.xml.
 */
namespace CymeVik.Web.UI.Reports
{
	public class ReportParameter {
		public string Default { get; private set; }
		public string Name { get; private set; }
		public string Prompt { get; private set; }
		public string Type { get; private set; }

		public ReportParameter(string name, string defaultValue, string prompt, string type) {
			Name = name;
			Default = defaultValue;
			Prompt = prompt;
			Type = type;
		}

		/// <summary>
		/// Only "bool" is converted: exactly "true" yields true and any other text false; other
		/// types give null.
		/// </summary>
		public object Parse(string value) {
			if (Type == "bool") {
				return value == "true";
			}
			return null;
		}
	}
}
