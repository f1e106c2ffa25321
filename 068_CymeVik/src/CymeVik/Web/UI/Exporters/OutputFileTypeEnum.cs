/*
 * A fixed set of seven export file types, each pairing a numeric id with the file extension used
 * for output. Instances come only from the private constructor, called in the static fields.
 * GetById maps a stored id back to the matching instance, so the ids in its switch must stay in
 * step with the fields below.
 */
using System;

namespace CymeVik.Web.UI.Exporters
{
    public class OutputFileTypeEnum
    {
    	private readonly int _id;
    	private readonly string _extension;
    	
    	public int Id
    	{
    		get { return _id; }
    	}	
    	public string Extension
    	{
    		get { return _extension; }
    	}	
    	public static OutputFileTypeEnum GetById(int id)
        {
            OutputFileTypeEnum result;
            switch (id)
            {
                case 1:
                    result = Csv;
                    break;
                case 2:
                    result = Excel;
                    break;
                case 3:
                    result = Html;
                    break;
                case 4:
                    result = Sas;
                    break;
                case 5:
                    result = SasZip;
                    break;
                case 6:
                    result = Spss;
                    break;
                case 7:
                    result = Word;
                    break;
                default:
                    // Any id outside 1 to 7, including 0, throws instead of returning null.
                    throw new Exception("No OutputFileTypeEnum value exists for ID: " + id);
            }
            return result;
        }
    	
        private OutputFileTypeEnum(int id, string extension)
        {
        	_id = id;
        	_extension = extension;
        }

        /// <summary>
        /// Static fields are initialized before the class is first used, so GetById always finds
        /// them set.
        /// </summary>
        public static OutputFileTypeEnum Csv = new OutputFileTypeEnum(1, ".csv");
        public static OutputFileTypeEnum Excel = new OutputFileTypeEnum(2, ".xls");
        public static OutputFileTypeEnum Html = new OutputFileTypeEnum(3, ".htm");
        public static OutputFileTypeEnum Sas = new OutputFileTypeEnum(4, ".sas");
        /// <summary>
        /// SasZip has its own id and a .zip extension, separate from plain Sas.
        /// </summary>
        public static OutputFileTypeEnum SasZip = new OutputFileTypeEnum(5, ".zip");
        public static OutputFileTypeEnum Spss = new OutputFileTypeEnum(6, ".sav");
        public static OutputFileTypeEnum Word = new OutputFileTypeEnum(7, ".doc");
    }
}
