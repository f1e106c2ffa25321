/*
 * Converts report templates between the ReportTemplate business object and the API shape, covering
 * name, layout, script and the header, body and footer templates. One constructor reads a full
 * ReportTemplate, and another reads a subject report template data row but fills only the id, name
 * and description. ToBusinessObject rebuilds the entity for a given customer and project. On the
 * way in, it turns escaped code-block markers in the three templates back into literal ones. The
 * constructor does no such conversion in the other direction.
 */
using System;
using CymeVik.Business.Reports;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ReportTemplateModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool AvailableToSubjects { get; set; }

        #region Layout Properties
        public PageSize PageSize { get; set; }

        public PageOrientation PageOrientation { get; set; }

        /// <summary>
        /// Margins and header and footer heights are plain strings, copied in both directions with
        /// no parsing or validation.
        /// </summary>
        public string MarginTop { get; set; }

        public string MarginBottom { get; set; }

        public string MarginLeft { get; set; }

        public string MarginRight { get; set; }

        public string HeaderHeight { get; set; }

        public string FooterHeight { get; set; }
        #endregion Layout Properties

        #region Utility Script and Templates
        public string Script { get; set; }

        public string HeaderTemplate { get; set; }

        public string Template { get; set; }

        public string FooterTemplate { get; set; }
        #endregion Utility Script and Templates

        public DateTime? LastUpdateDate { get; set; }

        #region Constructors
        public ReportTemplateModel()
        {
        }

        public ReportTemplateModel(ReportTemplate entity)
        {
            this.Id = entity.Id;

            this.Name = entity.Name;

            this.Description = entity.Description;

            this.AvailableToSubjects = entity.AvailableToSubjects;

            #region Layout Properties
            // Every layout value is read through entity.Layout, and the content through
            // entity.Template, so both must be non-null or this constructor throws.
            PageSize = entity.Layout.PageSize;

            PageOrientation = entity.Layout.PageOrientation;

            MarginTop = entity.Layout.MarginTop;

            MarginBottom = entity.Layout.MarginBottom;

            MarginLeft = entity.Layout.MarginLeft;

            MarginRight = entity.Layout.MarginRight;

            HeaderHeight = entity.Layout.HeaderHeight;

            FooterHeight = entity.Layout.FooterHeight;
            #endregion Layout Properties

            #region Utility Script and Templates
            Script = entity.Script;

            HeaderTemplate = entity.Template.Header;

            Template = entity.Template.Body;

            FooterTemplate = entity.Template.Footer;
            #endregion Utility Script and Templates

            LastUpdateDate = entity.LastUpdateDate;
        }

        /// <summary>
        /// Only the id, name and description are filled from the row. Layout, script, templates and
        /// LastUpdateDate keep their defaults.
        /// </summary>
        public ReportTemplateModel(SubjectReportTemplateDataSet.SubjectReportTemplateRow dataRow)
        {
            Id = dataRow.SubjectReportTemplateId;
            Name = dataRow.DisplayName;
            // A null Description column is turned into an empty string, so callers never get null
            // from a row.
            Description = dataRow.IsDescriptionNull() ? "" : dataRow.Description;
        }
        #endregion Constructors

        #region Public Methods
        public ReportTemplate ToBusinessObject(int customerId, int projectId)
        {
            // Layout = { ... } is a nested object initializer, so it sets properties on the Layout
            // object that ReportTemplate already holds. It does not assign a new one, and it
            // throws if that object is null.
            var entity = new ReportTemplate
            {
                Id = Id,

                CustomerId = customerId,

                ProjectId = projectId,

                Name = Name,

                Description = Description,

                AvailableToSubjects = AvailableToSubjects,

                Layout =
                {
                    PageSize = PageSize,

                    PageOrientation = PageOrientation,

                    MarginTop = MarginTop,

                    MarginBottom = MarginBottom,

                    MarginLeft = MarginLeft,

                    MarginRight = MarginRight,

                    HeaderHeight = HeaderHeight,

                    FooterHeight = FooterHeight
                },

                Script = Script
            };

            // Each template is unescaped separately, and an empty or null template becomes null in
            // the resulting content.
            var headerTemplate = ReplaceEscapedCodeBlockBoundries(HeaderTemplate);
            var template = ReplaceEscapedCodeBlockBoundries(Template);
            var footerTemplate = ReplaceEscapedCodeBlockBoundries(FooterTemplate);
            entity.Template = new ReportTemplateContent(headerTemplate, template, footerTemplate);

            // Set after the initializer, and passed through as given, including null.
            entity.LastUpdateDate = LastUpdateDate;

            return entity;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Only these two exact sequences are replaced: "&amp;lt;% if x %&amp;gt;" becomes "&lt;%
        /// if x %&gt;". Other entities such as "&amp;amp;" are left untouched, and an empty string
        /// comes back as null rather than "".
        /// </summary>
        private static string ReplaceEscapedCodeBlockBoundries(string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return null;
            }

            template = template.Replace("&lt;%", "<%");
            template = template.Replace("%&gt;", "%>");

            return template;
        }
        #endregion Private Methods
    }
}
