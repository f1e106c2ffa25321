/*
 * Declares the native entry points of spssio32.dll used to write an SPSS .sav file; every call
 * returns an SpssReturnCodeEnum instead of throwing. The int handle from spssOpenWrite is passed
 * to every other call. The exporter calls them in order: open the file, then define each variable
 * by name with its label, formats and missing values, then commit the header. For each case it
 * fetches variable handles, sets values and commits the record, and finally it closes the file.
 */
using System.Runtime.InteropServices;


namespace CymeVik.Business.DataSets.Export.Exporter {
	public class SpssDll {

		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssCloseWrite(int handle);


		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssCommitCaseRecord(int handle);


		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssCommitHeader(int handle);


		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssConvertDate(int day, int month, int year, out double spssDate);


		/// <summary>
		/// On success the out handle identifies the open file for every later call in this class.
		/// </summary>
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssOpenWrite(string fileName, out int handle);

	

		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetValueChar(int handle, double varHandle, string value);

		
		/// <summary>
		/// Variable handles are doubles, looked up by the name given to spssSetVarName; the value
		/// setters take this handle rather than the name.
		/// </summary>
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssGetVarHandle(int handle, string varName, out double varHandle);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetValueNumeric(int handle, double varHandle, double value);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarCMissingValues(int handle, string varName,
																		SpssMissingValueFormatEnum missingFormat,
																		string missingVal1,
																		string missingVal2,
																		string missingVal3);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarColumnWidth(int handle, string varName, int columnWidth);


		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarLabel(int handle, string varName, string varLabel);


		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarNMissingValues(int handle, string varName, 
																		SpssMissingValueFormatEnum missingFormat,
																		double missingVal1,
																		double missingVal2,
																		double missingVal3);

		
		/// <summary>
		/// The exporter passes 0 for numeric, date and pick-list variables and the field size for
		/// text variables.
		/// </summary>
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarName(int handle, string varName, int varType);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarNValueLabel(int handle, string varName, double value, string label);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarPrintFormat(int handle, string varName, 
																		SpssFormatTypeCodeEnum printType, 
																		int printDec, 
																		int printWidth);

		
		[DllImport("spssio32.dll")]
		public static extern SpssReturnCodeEnum spssSetVarWriteFormat(int handle, string varName, 
																		SpssFormatTypeCodeEnum writeType, 
																		int writeDec, 
																		int writeWidth);

	}
}
