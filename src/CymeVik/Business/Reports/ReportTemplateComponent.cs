/*
 * Defines a fixed set of template component instances. Each pairs an enum value with a flag saying
 * whether line numbers are reported for that component. The constructor is private, so the shown
 * code creates only the seven static instances. `FromName` maps an exact name to one of those
 * shared objects and returns null for anything else. The executable-content class passes the
 * Script, Header, Body and Footer instances to the line numberer.
 */
namespace CymeVik.Business.Reports {
    public class ReportTemplateComponent {
        /// <summary>
        /// True for Body, Footer, Header, Script and Udf; false only for Condition and Expression.
        /// </summary>
        public readonly bool ReportLineNumber;
        public readonly ReportTemplateComponentEnum Component;

        public enum ReportTemplateComponentEnum {
            /// <summary>
            /// `NotSet` has no static instance, so `FromName` never yields it, and `ToInt` on any
            /// instance returns a value from 1 to 7.
            /// </summary>
            NotSet = 0,
            Body = 1,
            Condition = 2,
            Expression = 3,
            Footer = 4,
            Header = 5,
            Script = 6,
            Udf = 7,
        }

        public int ToInt() {
            return (int) Component;
        }

        /// <summary>
        /// `FromName` hands back these same objects rather than new ones, so every caller that
        /// looks up "Body" gets this instance.
        /// </summary>
        public static ReportTemplateComponent Body = new ReportTemplateComponent(ReportTemplateComponentEnum.Body, true);
        public static ReportTemplateComponent Condition = new ReportTemplateComponent(ReportTemplateComponentEnum.Condition, false);
        public static ReportTemplateComponent Expression = new ReportTemplateComponent(ReportTemplateComponentEnum.Expression, false);
        public static ReportTemplateComponent Footer = new ReportTemplateComponent(ReportTemplateComponentEnum.Footer, true);
        public static ReportTemplateComponent Header = new ReportTemplateComponent(ReportTemplateComponentEnum.Header, true);
        public static ReportTemplateComponent Script = new ReportTemplateComponent(ReportTemplateComponentEnum.Script, true);
        public static ReportTemplateComponent Udf = new ReportTemplateComponent(ReportTemplateComponentEnum.Udf, true);

        /// <summary>
        /// `string.Equals(string, string)` is ordinal and case-sensitive: "Header" returns
        /// `Header`, but "header", "NotSet", an empty string or null all fall through to the final
        /// null.
        /// </summary>
        public static ReportTemplateComponent FromName(string name) {
            if (string.Equals(name, ReportTemplateComponentEnum.Body.ToString())) {
                return Body;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Condition.ToString())) {
                return Condition;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Expression.ToString())) {
                return Expression;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Footer.ToString())) {
                return Footer;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Header.ToString())) {
                return Header;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Script.ToString())) {
                return Script;
            }
            if (string.Equals(name, ReportTemplateComponentEnum.Udf.ToString())) {
                return Udf;
            }
            return null;
        }

        public override string ToString() {
            return Component.ToString();
        }

        /// <summary>
        /// `ReportLineNumber` is fixed per instance at construction and cannot change afterwards.
        /// </summary>
        private ReportTemplateComponent(ReportTemplateComponentEnum component, bool reportLineNumber) {
            Component = component;
            ReportLineNumber = reportLineNumber;
        }
    }
}
