/*
 * Defines the kinds of executable script and maps each kind to and from a one-letter code. For the
 * five real kinds the two Convert methods are inverses of each other, and None has no letter.
 */
using System;
namespace CymeVik.Business.DataEntry
{
    public enum ScriptType { None, Dependency, NumericCalculation, ScreeningExpression, IntervalExpression, ProjectExpression };
    
    public static class ScriptTypeExtensions
    {
		public static ScriptType Convert(this string type)
		{
			switch (type)
			{
				case "d":
					return ScriptType.Dependency;

				case "c":
					return ScriptType.NumericCalculation;

				case "i":
					return ScriptType.IntervalExpression;

				case "p":
					return ScriptType.ProjectExpression;

				case "s":
					return ScriptType.ScreeningExpression;

				// Any code not listed, including null or an upper-case letter, maps to None. For
				// example, "D" gives None, not Dependency.
				default:
					return ScriptType.None;
			}
		}

		public static string Convert(this ScriptType type)
		{
			switch (type)
			{
				case ScriptType.Dependency:
					return "d";

				case ScriptType.NumericCalculation:
					return "c";

				case ScriptType.IntervalExpression:
					return "i";

				case ScriptType.ProjectExpression:
					return "p";

				case ScriptType.ScreeningExpression:
					return "s";

				// None, or any value outside the five named kinds, returns an empty string, which
				// the string Convert maps back to None.
				default:
					return "";
			}
		}
    }
}
