/*
 * A fixed set of output file types, each pairing an id with a file extension. Instances exist only
 * as the seven static fields because the constructor is private, so code compares types by
 * reference; GetById turns a stored id back into the matching instance.
 */
#region

using System;

#endregion

namespace CymeVik.Web.UI.Exporters
{
    public class OutputFileTypeEnum
    {
        public static OutputFileTypeEnum Csv = new OutputFileTypeEnum(1, ".csv");
        public static OutputFileTypeEnum Excel = new OutputFileTypeEnum(2, ".xlsx");
        public static OutputFileTypeEnum Html = new OutputFileTypeEnum(3, ".htm");
        public static OutputFileTypeEnum Sas = new OutputFileTypeEnum(4, ".sas");
        public static OutputFileTypeEnum SasZip = new OutputFileTypeEnum(5, ".zip");
        public static OutputFileTypeEnum Spss = new OutputFileTypeEnum(6, ".sav");
        public static OutputFileTypeEnum Word = new OutputFileTypeEnum(7, ".doc");

        private readonly int _id;
        private readonly string _extension;

        /// <summary>
        /// Maps ids 1 to 7 to their instances, for example 5 gives SasZip; any other id throws.
        /// </summary>
        public static OutputFileTypeEnum GetById(int id)
        {
            switch (id)
            {
                case 1: return Csv;
                case 2: return Excel;
                case 3: return Html;
                case 4: return Sas;
                case 5: return SasZip;
                case 6: return Spss;
                case 7: return Word;
                default:
                    throw new Exception("No OutputFileTypeEnum value exists for ID: " + id);
            }
        }

        private OutputFileTypeEnum(int id, string extension)
        {
            _id = id;
            _extension = extension;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Extension
        {
            get { return _extension; }
        }
    }
}
