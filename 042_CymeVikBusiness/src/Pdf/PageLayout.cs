/*
 * Holds the page geometry for one PDF render: header and footer heights and four margins as
 * measurement strings with inch marks, plus orientation and page size. Each setter normalizes its
 * string and sets IsModified only when the stored value actually changes. The two copying
 * constructors and Copy all assign through those setters, so IsModified ends up true exactly when
 * some value differs from the field defaults. Equals compares all eight values and ignores
 * IsModified.
 */
using System;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;

namespace CymeVik.Business.Pdf
{
    public class PageLayout : IEquatable<PageLayout>
    {
        /// <summary>
        /// Setters only ever set this to true; nothing in this class clears it.
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// These initializers are the starting values for every constructor and for Copy, so they
        /// decide whether an assigned value counts as a change. Assigning .53" to HeaderHeight
        /// leaves IsModified false.
        /// </summary>
        private string _headerHeight = ".53\"";
        public string HeaderHeight
        {
            get
            {
                return _headerHeight;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                // Null or "" becomes null, and other text is trimmed before this comparison. So "
                // " is stored as "" rather than null, and " .53" " equals the default and leaves
                // IsModified false.
                if (_headerHeight != value)
                {
                    IsModified = true;
                    _headerHeight = value;
                }
            }
        }

        private string _footerHeight = ".25\"";
        public string FooterHeight
        {
            get
            {
                return _footerHeight;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_footerHeight != value)
                {
                    IsModified = true;
                    _footerHeight = value;
                }
            }
        }

        private string _marginTop = "0.25\"";
        public string MarginTop
        {
            get
            {
                return _marginTop;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginTop != value)
                {
                    IsModified = true;
                    _marginTop = value;
                }
            }
        }

        private string _marginBottom = "0.25\"";
        public string MarginBottom
        {
            get
            {
                return _marginBottom;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginBottom != value)
                {
                    IsModified = true;
                    _marginBottom = value;
                }
            }
        }

        private string _marginLeft = "0.5\"";
        public string MarginLeft
        {
            get
            {
                return _marginLeft;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginLeft != value)
                {
                    IsModified = true;
                    _marginLeft = value;
                }
            }
        }

        private string _marginRight = "0.5\"";
        public string MarginRight
        {
            get
            {
                return _marginRight;
            }

            set
            {
                //Trim and null can be null
                value = String.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginRight != value)
                {
                    IsModified = true;
                    _marginRight = value;
                }
            }
        }

        /// <summary>
        /// Enum values need no normalization and are compared directly.
        /// </summary>
        private PageOrientation _pageOrientation = PageOrientation.Portrait;
        public PageOrientation PageOrientation
        {
            get
            {
                return _pageOrientation;
            }

            set
            {
                if (_pageOrientation != value)
                {
                    IsModified = true;
                    _pageOrientation = value;
                }
            }
        }

        private PageSize _pageSize = PageSize.Letter;
        public PageSize PageSize
        {
            get
            {
                return _pageSize;
            }

            set
            {
                if (_pageSize != value)
                {
                    IsModified = true;
                    _pageSize = value;
                }
            }
        }

        public PageLayout()
        {
        }

        /// <summary>
        /// reportDefinition must not be null. Every value goes through its setter, so a definition
        /// holding only the defaults yields IsModified false, while one with PageSize Legal yields
        /// true.
        /// </summary>
        public PageLayout(ReportDefinition reportDefinition)
        {
            HeaderHeight = reportDefinition.HeaderHeight;
            FooterHeight = reportDefinition.FooterHeight;
            MarginBottom = reportDefinition.MarginBottom;
            MarginLeft = reportDefinition.MarginLeft;
            MarginRight = reportDefinition.MarginRight;
            MarginTop = reportDefinition.MarginTop;
            PageOrientation = reportDefinition.PageOrientation;
            PageSize = reportDefinition.PageSize;
        }

        /// <summary>
        /// Header and footer heights come from the arguments, and only the margins, orientation and
        /// size come from options, which must not be null.
        /// </summary>
        public PageLayout(string headerHeight, string footerHeight, IPdfOptions options)
        {
            HeaderHeight = headerHeight;
            FooterHeight = footerHeight;
            MarginBottom = options.MarginBottom;
            MarginLeft = options.MarginLeft;
            MarginRight = options.MarginRight;
            MarginTop = options.MarginTop;
            PageOrientation = options.PageOrientation;
            PageSize = options.PageSize;
        }

        /// <summary>
        /// Compares the backing fields, which already hold normalized values, using ordinal string
        /// equality. other must not be null, since its fields are read directly.
        /// </summary>
        public bool Equals(PageLayout other)
        {
            return _headerHeight == other._headerHeight
                   && _footerHeight == other._footerHeight
                   && _marginTop == other._marginTop
                   && _marginBottom == other._marginBottom
                   && _marginLeft == other._marginLeft
                   && _marginRight == other._marginRight
                   && _pageOrientation == other._pageOrientation
                   && _pageSize == other._pageSize;
        }

        /// <summary>
        /// Builds a fresh instance through the setters, so the copy's IsModified reflects
        /// differences from the defaults, not the source's flag. A modified layout whose values are
        /// all back at the defaults copies with IsModified false.
        /// </summary>
        public PageLayout Copy()
        {
            var copy = new PageLayout();
            copy.FooterHeight = FooterHeight;
            copy.HeaderHeight = HeaderHeight;
            copy.MarginBottom = MarginBottom;
            copy.MarginLeft = MarginLeft;
            copy.MarginRight = MarginRight;
            copy.MarginTop = MarginTop;
            copy.PageOrientation = PageOrientation;
            copy.PageSize = PageSize;
            return copy;
        }
    }
}
