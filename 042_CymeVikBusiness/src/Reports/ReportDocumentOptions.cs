/*
 * Holds the page layout and header and footer settings for a report as plain read-write
 * properties, each backed by a private field with a default value. No setter validates or converts
 * anything, so margins, heights and texts are stored exactly as given, including negative numbers
 * or null strings. Header and footer start switched off, while their first-page flags and the
 * page-number flag start switched on. Several properties carry [Obsolete], which only makes their
 * use raise a warning; they still store and return values normally.
 */
using System;
using System.Drawing;

namespace CymeVik.Business.Reports
{
    public class ReportDocumentOptions
    {
        /// <summary>
        /// Margins are whole numbers, while FooterHeight and HeaderHeight are floats. Every margin
        /// defaults to 20, and the setter accepts any int, negative included.
        /// </summary>
        private int _bottomMargin = 20;
        public int BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>
        /// There is no initializer, so this line flag starts as false, as do DrawHeaderLine,
        /// ShowFooter and ShowHeader.
        /// </summary>
        private bool _drawFooterLine;
        public bool DrawFooterLine
        {
            get { return _drawFooterLine; }
            set { _drawFooterLine = value; }
        }

        private bool _drawHeaderLine;
        public bool DrawHeaderLine
        {
            get { return _drawHeaderLine; }
            set { _drawHeaderLine = value; }
        }

        // not used
        private Color _footerBackColor = Color.White;
        /// <summary>
        /// [Obsolete] without a message or error flag only warns where the property is used;
        /// reading and writing still work, and the field keeps its White default.
        /// </summary>
        [Obsolete]
        public Color FooterBackColor
        {
            get { return _footerBackColor; }
            set { _footerBackColor = value; }
        }

        /// <summary>
        /// The header defaults to 60 and the footer to 30. Both are floats with no lower bound, so
        /// a zero or negative height is stored unchanged.
        /// </summary>
        private float _footerHeight = 30;
        public float FooterHeight
        {
            get { return _footerHeight; }
            set { _footerHeight = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, but the setter stores null if given one, so
        /// readers cannot assume a non-null value.
        /// </summary>
        private string _footerText = "";
        public string FooterText
        {
            get { return _footerText; }
            set { _footerText = value; }
        }

        // not used
        private Color _footerTextColor = Color.Black;
        [Obsolete]
        public Color FooterTextColor
        {
            get { return _footerTextColor; }
            set { _footerTextColor = value; }
        }

        // not used
        private float _footerTextFontSize = 12;
        [Obsolete]
        public float FooterTextFontSize
        {
            get { return _footerTextFontSize; }
            set { _footerTextFontSize = value; }
        }

        // not used
        private Color _headerBackColor = Color.White;
        [Obsolete]
        public Color HeaderBackColor
        {
            get { return _headerBackColor; }
            set { _headerBackColor = value; }
        }

        private float _headerHeight = 60;
        public float HeaderHeight
        {
            get { return _headerHeight; }
            set { _headerHeight = value; }
        }

        // not used
        private string _headerSubtitleText = "";
        [Obsolete]
        public string HeaderSubtitleText
        {
            get { return _headerSubtitleText; }
            set { _headerSubtitleText = value; }
        }

        // not used
        private Color _headerSubtitleTextColor = Color.Black;
        [Obsolete]
        public Color HeaderSubtitleTextColor
        {
            get { return _headerSubtitleTextColor; }
            set { _headerSubtitleTextColor = value; }
        }

        // not used
        private float _headerSubtitleTextFontSize = 10;
        [Obsolete]
        public float HeaderSubtitleTextFontSize
        {
            get { return _headerSubtitleTextFontSize; }
            set { _headerSubtitleTextFontSize = value; }
        }

        private string _headerText = "";
        public string HeaderText
        {
            get { return _headerText; }
            set { _headerText = value; }
        }

        // not used
        private Color _headerTextColor = Color.Black;
        [Obsolete]
        public Color HeaderTextColor
        {
            get { return _headerTextColor; }
            set { _headerTextColor = value; }
        }

        // not used
        private float _headerTextFontSize = 16;
        [Obsolete]
        public float HeaderTextFontSize
        {
            get { return _headerTextFontSize; }
            set { _headerTextFontSize = value; }
        }

        private int _leftMargin = 20;
        public int LeftMargin
        {
            get { return _leftMargin; }
            set
            { _leftMargin = value; }
        }

        /// <summary>
        /// Default page number label. Like ShowPageNumber, it is marked obsolete, yet it keeps its
        /// default and returns whatever is set.
        /// </summary>
        private string _pageNumberText = "Page";
        [Obsolete]
        public string PageNumberText
        {
            get { return _pageNumberText; }
            set { _pageNumberText = value; }
        }

        private int _rightMargin = 20;
        public int RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        private bool _showFooter;
        public bool ShowFooter
        {
            get { return _showFooter; }
            set { _showFooter = value; }
        }

        /// <summary>
        /// Defaults to true while ShowFooter defaults to false, so a fresh instance has the
        /// first-page footer flag on but footers off overall. The two flags are set independently.
        /// </summary>
        private bool _showFooterOnFirstPage = true;
        public bool ShowFooterOnFirstPage
        {
            get { return _showFooterOnFirstPage; }
            set { _showFooterOnFirstPage = value; }
        }

        private bool _showHeader;
        public bool ShowHeader
        {
            get { return _showHeader; }
            set { _showHeader = value; }
        }

        /// <summary>
        /// Same pairing as the footer: ShowHeader starts false and this first-page flag starts
        /// true, and no setter links the two.
        /// </summary>
        private bool _showHeaderOnFirstPage = true;
        public bool ShowHeaderOnFirstPage
        {
            get { return _showHeaderOnFirstPage; }
            set { _showHeaderOnFirstPage = value; }
        }

        private bool _showPageNumber = true;
        [Obsolete]
        public bool ShowPageNumber
        {
            get { return _showPageNumber; }
            set { _showPageNumber = value; }
        }

        private int _topMargin = 20;
        public int TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }
    }
}
