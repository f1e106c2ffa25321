using System;
using System.Drawing;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao.DataSetPersist.Core;

namespace CymeVik.Core
{
    /// <summary>
    /// Font settings for a chart element, keyed by chart definition and font type. Defaults give
    /// black 10-point Times New Roman on an empty back color.
    /// </summary>
    [Serializable]
    [Obsolete]
    public class FontInfoValue
    {
        //defaults
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Black;
        private string _fontName = "Times New Roman";
        private int _size = 10;
        private FontInfoType _fontInfoType;

        public FontInfoValue()
        {
        }

        public FontInfoValue(string name, int size, bool bold, bool italic, bool underline, Color foreColor, Color backColor)
        {
            Bold = bold;
            Italic = italic;
            Underline = underline;
            _fontName = name;
            _size = size;
            _foreColor = foreColor;
            _backColor = backColor;
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public bool Bold { get; set; }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public bool Italic { get; set; }

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public bool Underline { get; set; }

        [PrimaryKey]
        public int? ChartDefinitionId { get; set; }

        [PrimaryKey]
        public int FontInfoTypeId
        {
            // Stored as the enum's integer value; an integer with no matching member is kept
            // as-is.
            get { return (int)_fontInfoType; }
            set { _fontInfoType = (FontInfoType)value; }
        }

        /// <summary>
        /// The ARGB form is for storage. Color.Empty gives 0 from ToArgb, the same as fully
        /// transparent black.
        /// </summary>
        public int BackColorArgb
        {
            get
            {
                return BackColor.ToArgb();
            }
            set
            {
                // Setting an equal value leaves the Color untouched, so a named color such as
                // Color.Black is not swapped for an unnamed one with the same ARGB.
                if (BackColor.ToArgb() != value)
                {
                    BackColor = Color.FromArgb(value);
                }
            }
        }

        public int ForeColorArgb
        {
            get
            {
                return ForeColor.ToArgb();
            }
            set
            {
                if (ForeColor.ToArgb() != value)
                {
                    ForeColor = Color.FromArgb(value);
                }
            }
        }
    }
}
