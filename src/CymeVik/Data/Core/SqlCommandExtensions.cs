/*
 * Renders a command's parameters as one printable line, such as "Id: 5, Name: null", dropping each
 * @ and the final separator.
 */
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System;

namespace CymeVik.Data.Core {
	public static class SqlCommandExtensions {
		public static string FormatParametersForPrinting(this SqlCommand command) {
			var sb = new StringBuilder();
			foreach (SqlParameter param in command.Parameters) {
				// DBNull prints as the word null, but a C# null Value appends nothing, leaving
				// "Name: ".
				var paramValue = param.Value == DBNull.Value ? "null" : param.Value;
				sb.Append(param.ParameterName.Replace("@", ""))
				.Append(": ")
				.Append(paramValue)
				.Append(", ");
			}
			// Remove the trailing ", "
			if (sb.Length > 2) sb.Length -= 2;
			return sb.ToString();
		}
	}
}
