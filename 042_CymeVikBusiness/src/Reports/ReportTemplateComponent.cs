/*
 * Defines a fixed set of report template parts, each pairing an enum value with a line-number
 * flag. The constructor is private, so only the seven static instances exist, and FromName maps a
 * part's name text back to one of them. ToInt and ToString expose the enum's numeric code and
 * name.
 */
namespace CymeVik.Business.Reports
{
	public class ReportTemplateComponent
	{
		public enum ReportTemplateComponentEnum
		{
			/// <summary>
			/// NotSet has no matching instance, so FromName returns null for "NotSet".
			/// </summary>
			NotSet = 0,
			Body = 1,
			Condition = 2,
			Expression = 3,
			Footer = 4,
			Header = 5,
			Script = 6,
			Udf = 7
		}

		/// <summary>
		/// Set per instance below: false only for Condition and Expression.
		/// </summary>
		public readonly bool ReportLineNumber;
		public readonly ReportTemplateComponentEnum Component;

		public int ToInt()
		{
			return (int)Component;
		}

		/// <summary>
		/// Uses exact, case-sensitive string comparison against the enum names, so "Body" returns
		/// the Body instance, while "body", an unknown name or null returns null. Matches are the
		/// shared static instances, not new objects.
		/// </summary>
		public static ReportTemplateComponent FromName(string name)
		{
			if (string.Equals(name, ReportTemplateComponentEnum.Body.ToString()))
			{
				return Body;
			}
			if (string.Equals(name, ReportTemplateComponentEnum.Condition.ToString()))
			{
				return Condition;
			}
			if (string.Equals(name, ReportTemplateComponentEnum.Expression.ToString()))
			{
				return Expression;
			}
			if (string.Equals(name, ReportTemplateComponentEnum.Footer.ToString()))
			{
				return Footer;
			}
			if (string.Equals(name, ReportTemplateComponentEnum.Header.ToString()))
			{
				return Header;
			}
			if (string.Equals(name, ReportTemplateComponentEnum.Script.ToString()))
			{
				return Script;
			}
			return string.Equals(name, ReportTemplateComponentEnum.Udf.ToString()) ? Udf : null;
		}

		public override string ToString()
		{
			return Component.ToString();
		}

		/// <summary>
		/// The second argument sets ReportLineNumber.
		/// </summary>
		public static ReportTemplateComponent Body = new ReportTemplateComponent(ReportTemplateComponentEnum.Body, true);
		public static ReportTemplateComponent Condition = new ReportTemplateComponent(ReportTemplateComponentEnum.Condition, false);
		public static ReportTemplateComponent Expression = new ReportTemplateComponent(ReportTemplateComponentEnum.Expression, false);
		public static ReportTemplateComponent Footer = new ReportTemplateComponent(ReportTemplateComponentEnum.Footer, true);
		public static ReportTemplateComponent Header = new ReportTemplateComponent(ReportTemplateComponentEnum.Header, true);
		public static ReportTemplateComponent Script = new ReportTemplateComponent(ReportTemplateComponentEnum.Script, true);
		public static ReportTemplateComponent Udf = new ReportTemplateComponent(ReportTemplateComponentEnum.Udf, true);

		private ReportTemplateComponent(ReportTemplateComponentEnum component, bool reportLineNumber)
		{
			Component = component;
			ReportLineNumber = reportLineNumber;
		}
	}
}
