/*
 * Holds the page size, orientation, margins and header and footer heights used to lay out a PDF,
 * and tracks whether any of them changed. Measurements stay as strings such as "0.5\"" until
 * PdfCreator turns them into points. Every setter normalizes its input and raises IsModified only
 * on a real change. The constructors and Copy also go through those setters, so a layout built
 * from a report definition or from options ends up modified whenever a value differs from the
 * field defaults.
 */
using System;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;

namespace CymeVik.Business.Pdf
{
    public class PageLayout : IEquatable<PageLayout>
    {
        /// <summary>
        /// Never reset by this class; it turns true on the first setter call that changes a value,
        /// including the calls made by the constructors and Copy.
        /// </summary>
        public bool IsModified { get; set; }

        public string HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                // Null or empty becomes null and anything else is trimmed, so " 1in " and "1in"
                // compare equal. Whitespace-only input trims to an empty string rather than null,
                // because the empty check runs before the trim. The other measurement setters
                // repeat this.
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_headerHeight != value)
                {
                    IsModified = true;
                    _headerHeight = value;
                }
            }
        }

        public string FooterHeight
        {
            get { return _footerHeight; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_footerHeight != value)
                {
                    IsModified = true;
                    _footerHeight = value;
                }
            }
        }

        public string MarginTop
        {
            get { return _marginTop; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginTop != value)
                {
                    IsModified = true;
                    _marginTop = value;
                }
            }
        }

        public string MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginBottom != value)
                {
                    IsModified = true;
                    _marginBottom = value;
                }
            }
        }

        public string MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginLeft != value)
                {
                    IsModified = true;
                    _marginLeft = value;
                }
            }
        }

        public string MarginRight
        {
            get { return _marginRight; }
            set
            {
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_marginRight != value)
                {
                    IsModified = true;
                    _marginRight = value;
                }
            }
        }

        public PageOrientation PageOrientation
        {
            get { return _pageOrientation; }
            set
            {
                if (_pageOrientation != value)
                {
                    IsModified = true;
                    _pageOrientation = value;
                }
            }
        }

        public PageSize PageSize
        {
            get { return _pageSize; }
            set
            {
                if (_pageSize != value)
                {
                    IsModified = true;
                    _pageSize = value;
                }
            }
        }

        /// <summary>
        /// Field defaults, matching PdfOptions and PdfDocument.ApplyDefaults; PdfCreator reads
        /// ".53\"" as 38 points (0.53 × 72 = 38.16, rounded).
        /// </summary>
        private string _headerHeight = ".53\"";
        private string _footerHeight = ".25\"";
        private string _marginTop = "0.25\"";
        private string _marginBottom = "0.25\"";
        private string _marginLeft = "0.5\"";
        private string _marginRight = "0.5\"";
        private PageOrientation _pageOrientation = PageOrientation.Portrait;
        private PageSize _pageSize = PageSize.Letter;

        public PageLayout()
        {
        }

        /// <summary>
        /// Runs every property through its setter, so a null measurement on the definition replaces
        /// the default with null rather than keeping it.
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
        /// Compares the backing fields with ordinal string equality and leaves IsModified out, so a
        /// modified and an unmodified layout with the same values are equal. "0.5\"" and ".5\""
        /// differ here even though both give 36 points.
        /// </summary>
        public bool Equals(PageLayout other)
        {
            return
                _headerHeight == other._headerHeight
                && _footerHeight == other._footerHeight
                && _marginTop == other._marginTop
                && _marginBottom == other._marginBottom
                && _marginLeft == other._marginLeft
                && _marginRight == other._marginRight
                && _pageOrientation == other._pageOrientation
                && _pageSize == other._pageSize;
        }

        /// <summary>
        /// The copy is built through the setters starting from the defaults, so its IsModified
        /// shows whether its values differ from the defaults, not what the source's flag was.
        /// </summary>
        public PageLayout Copy()
        {
            var copy = new PageLayout
                           {
                               FooterHeight = FooterHeight,
                               HeaderHeight = HeaderHeight,
                               MarginBottom = MarginBottom,
                               MarginLeft = MarginLeft,
                               MarginRight = MarginRight,
                               MarginTop = MarginTop,
                               PageOrientation = PageOrientation,
                               PageSize = PageSize
                           };

            return copy;
        }
    }
}
