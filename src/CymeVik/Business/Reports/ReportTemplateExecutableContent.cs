using CymeVik.Business.Reports.Plugins;
using CymeVik.Business.Reports.Utils;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports {
    /// <summary>
    /// Holds the template after plugin expansion, line numbering and conversion to script, so the
    /// strings are executable rather than the source markup.
    /// </summary>
    public class ReportTemplateExecutableContent : ReportTemplateContent {
        /// <summary>
        /// Note that this provides a virtualaliases relative to the executable content,
        /// and so is only useful relative to the transformed script. You may need to create 
        /// a new VariableAliasProvider for your source ReportTemplate.
        /// </summary>
        public VariableAliasProvider AliasProvider { get; private set; }

        /// <summary>
        /// Note that this provides a virtualaliases relative to the executable content,
        /// and so is only useful relative to the transformed script. You may need to create 
        /// a new VariableAliasProvider for your source ReportTemplate.
        /// </summary>
        public VariableExpression HeaderExpression { get; private set; }
        /// <summary>
        /// Note that this provides a virtualaliases relative to the executable content,
        /// and so is only useful relative to the transformed script. You may need to create 
        /// a new VariableAliasProvider for your source ReportTemplate.
        /// </summary>
        public VariableExpression BodyExpression { get; private set; }
        /// <summary>
        /// Note that this provides a virtualaliases relative to the executable content,
        /// and so is only useful relative to the transformed script. You may need to create 
        /// a new VariableAliasProvider for your source ReportTemplate.
        /// </summary>
        public VariableExpression FooterExpression { get; private set; }

        private static ReportTemplatePluginExpanderCollection Expanders { get; set; }

        /// <summary>
        /// Phase 1 expanders, chart and repeater, run before the phase 2 conditional expander, as
        /// the collection separates them by phase.
        /// </summary>
        static ReportTemplateExecutableContent() {
            Expanders = new ReportTemplatePluginExpanderCollection();
            Expanders.AddPhase1(new ChartReportTemplatePluginExpander());
            Expanders.AddPhase1(new RepeaterReportTemplatePluginExpander());
            Expanders.AddPhase2(new ConditionalReportTemplatePluginExpander());
        }

        /// <summary>
        /// Null or empty template gives null, which later makes the matching expression null.
        /// </summary>
        private static string TransformXmlToCode(string template) {
            if (string.IsNullOrEmpty(template)) {
                return null;
            }

            return Expanders.Expand(template);
        }

        /// <summary>
        /// With an empty body nothing is built: the properties stay null, including AliasProvider
        /// and all expressions.
        /// </summary>
        public ReportTemplateExecutableContent(int customerId, int projectId, string script, ReportTemplateContent content) {
            if(string.IsNullOrEmpty(content.Body)) {
                return;
            }

            string rawHeader = TransformXmlToCode(content.Header);
            string rawBody = TransformXmlToCode(content.Body);
            string rawFooter = TransformXmlToCode(content.Footer);

            // One numberer is shared so script, header, body and footer are marked with their own
            // component, letting errors map back to the right part.
            ReportTemplateScriptLineNumberer numberer = new ReportTemplateScriptLineNumberer();
            string numberedScript = numberer.AddLineNumbersToScript(ReportTemplateComponent.Script, script);
            string numberedHeader = numberer.AddLineNumbersToTemplate(ReportTemplateComponent.Header, rawHeader);
            string numberedBody = numberer.AddLineNumbersToTemplate(ReportTemplateComponent.Body, rawBody);
            string numberedFooter = numberer.AddLineNumbersToTemplate(ReportTemplateComponent.Footer, rawFooter);

            // Project-wide provider for subject reports with no specific entity (-1) and no extra
            // aliases; its aliases apply only to the transformed script.
            AliasProvider = new VariableAliasProvider(customerId, projectId, -1, CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist);
            // Each part is prefixed with the shared script, so the script's aliases appear in
            // every expression.
            HeaderExpression = CreateExpression(AliasProvider, numberedScript, numberedHeader);
            BodyExpression = CreateExpression(AliasProvider, numberedScript, numberedBody);
            FooterExpression = CreateExpression(AliasProvider, numberedScript, numberedFooter);

            Header = HeaderExpression == null ? null : HeaderExpression.ExecutableExpression;
            // Body cannot be null here because an empty body returned early above.
            Body = BodyExpression.ExecutableExpression;
            Footer = FooterExpression == null ? null : FooterExpression.ExecutableExpression;
        }

        public ReportTemplateExecutableContent(string executableHeader, string executableBody, string executableFooter) 
            : base(executableHeader, executableBody, executableFooter) {}

        /// <summary>
        /// Returns null only when both script and template are empty; otherwise the result is the
        /// script, a semicolon, then the template turned into builder JavaScript.
        /// </summary>
        public static VariableExpression CreateExpression(VariableAliasProvider aliasProvider, string script, string templateString) {
            if (string.IsNullOrEmpty(script) && string.IsNullOrEmpty(templateString)) {
                return null;
            }

            string templateIntoBuilder = SubjectReportTemplateUtils.BuildJavascript(templateString);
            VariableExpression variableExpression = new VariableExpression(
                aliasProvider,
                uniquePrefix: "",
                expression: script + ";" + templateIntoBuilder,
                userDefinedFunctions: null) {
                    AllowDoubleQuotesInExpression = true
                };

            return variableExpression;
        }
    }
}
