using System.Text.RegularExpressions;

using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
	/// <summary>
	/// Contains some methods that all entities would need.
	/// </summary>
	public static class EntityUtils
	{
		/// <summary>
		/// Returns null when the name is valid, otherwise the message to show; the name is checked
		/// after trimming.
		/// </summary>
		public static string IsDataExportNameValid(string exportName)
		{
			exportName = exportName.Trim();

			if (exportName.Length == 0)
			{
				return "Export name cannot be blank.";
			}

			// verify export name is alpha-numeric
			if (new Regex("[^a-zA-Z0-9_]").IsMatch(exportName))
			{
				return "Export name must be alpha-numeric and not contain any spaces";
			}

			if (exportName.Length > 30)
			{
				return "Export name cannot be longer than 30 characters.";
			}

			if (exportName.StartsWith("_"))
			{
				return "Export name cannot start with an underscore.";
			}

			// Only the first character can be a digit here, since the regex already limited the
			// name to ASCII letters, digits and underscore.
			if (char.IsNumber(exportName[0]))
			{
				return "Export name cannot start with a number.";
			}

			return null;
		}
	}
}
