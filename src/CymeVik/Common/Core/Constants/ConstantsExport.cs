/*
 * Holds export output-type names and the HTML openings written ahead of exported markup.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class ConstantsExport
	{
		public const string OUTPUT_TYPE_WORD = "WORD";
		public const string OUTPUT_TYPE_EXCEL = "EXCEL";
		public const string OUTPUT_TYPE_PDF = "PDF";
		public const string OUTPUT_TYPE_SPSS = "SPSS";
		public const string OUTPUT_TYPE_SAS = "SAS";
		public const string OUTPUT_TYPE_SAS_ZIP = "SAS_ZIP";
		public const string OUTPUT_TYPE_HTML = "HTML";
		public const string GENERIC_HTML_PREFIX = "<html>";
		/// <summary>
		/// Opens html and head, declares Office namespaces and, inside a conditional comment, one
		/// selected worksheet named Sheet1, then closes head while leaving html open, so the body
		/// and a closing html tag must follow.
		/// </summary>
		public const string EXCEL_HMTL_PREFIX = "<html xmlns:o='urn:schemas-microsoft-com:office:office' xmlns:x='urn:schemas-microsoft-com:office:excel' xmlns='http://www.w3.org/TR/REC-html40'> <head> <!--[if gte mso 9]><xml> <x:ExcelWorkbook> <x:ExcelWorksheets> <x:ExcelWorksheet> <x:Name>Sheet1</x:Name> <x:WorksheetOptions> <x:Selected/> </x:WorksheetOptions> </x:ExcelWorksheet> </x:ExcelWorkbook> </xml><![endif]--> </head> ";
	}
}
