/*
 * Turns stored report template content into executable script expressions. The static constructor
 * registers chart and repeater expanders as phase one and the conditional expander as phase two.
 * Each of header, body and footer is expanded, then annotated with line numbers for its component.
 * Each is then joined with the shared script into a VariableExpression, and all three use one
 * alias provider. The executable strings replace Header, Body and Footer, while the expressions
 * and provider stay public for later alias and reference checks.
 */
using CymeVik.Business.Reports.Plugins;
using CymeVik.Business.Reports.Utils;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
    public class ReportTemplateExecutableContent : ReportTemplateContent
	{
		public VariableAliasProvider AliasProvider { get; private set; }

		public VariableExpression HeaderExpression { get; private set; }

		public VariableExpression BodyExpression { get; private set; }

		public VariableExpression FooterExpression { get; private set; }

		/// <summary>
		/// Static, so every instance expands with the same collection, filled once by the static
		/// constructor.
		/// </summary>
		private static ReportTemplatePluginExpanderCollection Expanders { get; set; }

		static ReportTemplateExecutableContent()
		{
			Expanders = new ReportTemplatePluginExpanderCollection();
			Expanders.AddPhase1( new ChartReportTemplatePluginExpander() );
			Expanders.AddPhase1( new RepeaterReportTemplatePluginExpander() );
        	Expanders.AddPhase2( new ConditionalReportTemplatePluginExpander() );
		}

		/// <summary>
		/// Null or empty content returns null instead of being passed to the expanders.
		/// </summary>
		private static string TransformXmlToCode( string template )
		{
			if ( string.IsNullOrEmpty( template ) )
			{
				return null;
			}

			return Expanders.Expand( template );
		}

		public ReportTemplateExecutableContent( int customerId, int projectId, string script,
			ReportTemplateContent content )
		{
			// Without a body the constructor sets nothing, so AliasProvider and all three
			// expressions stay null.
			if ( string.IsNullOrEmpty( content.Body ) )
			{
				return;
			}

			var headerScript = TransformXmlToCode( content.Header );
			var bodyScript = TransformXmlToCode( content.Body );
			var footerScript = TransformXmlToCode( content.Footer );

			var lineNumberer = new ReportTemplateScriptLineNumberer();
			var annotatedScript = lineNumberer.AddLineNumbersToScript( ReportTemplateComponent.Script,script );
			var annotatedHeader = lineNumberer.AddLineNumbersToTemplate( ReportTemplateComponent.Header, headerScript );
			var annotatedBody = lineNumberer.AddLineNumbersToTemplate( ReportTemplateComponent.Body, bodyScript );
			var annotatedFooter = lineNumberer.AddLineNumbersToTemplate( ReportTemplateComponent.Footer, footerScript );

			AliasProvider = new VariableAliasProvider( customerId, projectId, -1,
				CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist );

			HeaderExpression = CreateExpression( AliasProvider, annotatedScript, annotatedHeader );
			BodyExpression = CreateExpression( AliasProvider, annotatedScript, annotatedBody );
			FooterExpression = CreateExpression( AliasProvider, annotatedScript, annotatedFooter );

			// Header and footer need a null check because CreateExpression returns null when both
			// the script and that part are empty.
			Header = HeaderExpression == null ? null : HeaderExpression.ExecutableExpression;
			Body = BodyExpression.ExecutableExpression;
			Footer = FooterExpression == null ? null : FooterExpression.ExecutableExpression;
		}

        public ReportTemplateExecutableContent( string executableHeader, string executableBody, string executableFooter)
            : base( executableHeader, executableBody, executableFooter )
        {
        }

		#region Utilities

		public static VariableExpression CreateExpression( VariableAliasProvider aliasProvider, string script, string templateString )
		{
			if ( string.IsNullOrEmpty( script ) && string.IsNullOrEmpty( templateString ) )
			{
				return null;
			}

			// The shared script comes first, joined to the part's generated JavaScript by a
			// semicolon, so each part runs it before its own code. For example, script "a=1" and
			// generated "b()" give "a=1;b()".
			string scriptFromTemplate = SubjectReportTemplateUtils.BuildJavascript(templateString);

			var expression = new VariableExpression( aliasProvider, "", script + ";" + scriptFromTemplate, null ) 
                { AllowDoubleQuotesInExpression = true };

			return expression;
		}

		#endregion
	}
}
