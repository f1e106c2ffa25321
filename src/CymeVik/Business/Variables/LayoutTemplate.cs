/*
 * Plain data holder for one layout template: its id, name, type id, description, header and footer
 * text, override header and footer text, and template body. LayoutTemplateManager keeps instances
 * in a shared cache and hands out copies made by Clone.
 */
namespace CymeVik.Business.Variables
{
    public sealed class LayoutTemplate
    {
        private string _description;
        private string _layoutTemplateFooter;
        private string _layoutTemplateHeader;
        private int _layoutTemplateId;
        private string _layoutTemplateName;
        private string _layoutTemplateOverrideFooter;
        private string _layoutTemplateOverrideHeader;
        /// <summary>
        /// LayoutTemplateManager compares this value with LayoutTemplateType to decide which
        /// templates it lists.
        /// </summary>
        private int _layoutTemplateTypeId;
        private string _template;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string LayoutTemplateFooter
        {
            get { return _layoutTemplateFooter; }
            set { _layoutTemplateFooter = value; }
        }

        public string LayoutTemplateHeader
        {
            get { return _layoutTemplateHeader; }
            set { _layoutTemplateHeader = value; }
        }

        public int LayoutTemplateId
        {
            get { return _layoutTemplateId; }
            set { _layoutTemplateId = value; }
        }

        public string LayoutTemplateName
        {
            get { return _layoutTemplateName; }
            set { _layoutTemplateName = value; }
        }

        public string LayoutTemplateOverrideFooter
        {
            get { return _layoutTemplateOverrideFooter; }
            set { _layoutTemplateOverrideFooter = value; }
        }

        public string LayoutTemplateOverrideHeader
        {
            get { return _layoutTemplateOverrideHeader; }
            set { _layoutTemplateOverrideHeader = value; }
        }

        public int LayoutTemplateTypeId
        {
            get { return _layoutTemplateTypeId; }
            set { _layoutTemplateTypeId = value; }
        }

        public string Template
        {
            get { return _template; }
            set { _template = value; }
        }

        /// <summary>
        /// Allows a template to be built empty and then filled through the setters.
        /// </summary>
        public LayoutTemplate()
        {
        }

        /// <summary>
        /// Sets every field at once in the order of the parameter list.
        /// </summary>
        public LayoutTemplate(string description, string layoutTemplateFooter, string layoutTemplateHeader,
                              int layoutTemplateId, string layoutTemplateName, string layoutTemplateOverrideFooter,
                              string layoutTemplateOverrideHeader, int layoutTemplateTypeId, string template)
        {
            _description = description;
            _layoutTemplateFooter = layoutTemplateFooter;
            _layoutTemplateHeader = layoutTemplateHeader;
            _layoutTemplateId = layoutTemplateId;
            _layoutTemplateName = layoutTemplateName;
            _layoutTemplateOverrideFooter = layoutTemplateOverrideFooter;
            _layoutTemplateOverrideHeader = layoutTemplateOverrideHeader;
            _layoutTemplateTypeId = layoutTemplateTypeId;
            _template = template;
        }

        /// <summary>
        /// Makes a shallow memberwise copy. Every field is a string or an int, and strings are
        /// immutable, so setting properties on the copy never changes the original.
        /// </summary>
        public LayoutTemplate Clone()
        {
            return (LayoutTemplate)MemberwiseClone();
        }
    }
}
