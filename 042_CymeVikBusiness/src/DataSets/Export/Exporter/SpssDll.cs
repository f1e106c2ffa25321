/*
 * Declares P/Invoke bindings to functions exported by the native spssio32.dll for writing SPSS
 * data files. Each call reports its outcome as a SpssReturnCodeEnum instead of throwing, so
 * callers must check it. Writing starts with spssOpenWrite, which yields a file handle. Variables
 * are then defined by name (name, label, formats, missing values, widths) and the dictionary is
 * closed with spssCommitHeader. Each case is written by setting values through variable handles
 * and calling spssCommitCaseRecord, and spssCloseWrite finishes the file. Strings use the default
 * DllImport marshalling.
 */
using System.Runtime.InteropServices;

namespace CymeVik.Business.DataSets.Export.Exporter {
  public class SpssDll {

// ReSharper disable ExceptionNotThrown
    [DllImport("spssio32.dll", EntryPoint = "spssCloseWrite")]
    public static extern SpssReturnCodeEnum spssCloseWrite(int handle);

    /// <summary>
    /// Writes the values currently set for all variables as one case, so every value for that case
    /// must be set first.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssCommitCaseRecord")]
    public static extern SpssReturnCodeEnum spssCommitCaseRecord(int handle);

    /// <summary>
    /// Ends the variable definitions; the name-based setters below belong before this call.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssCommitHeader")]
    public static extern SpssReturnCodeEnum spssCommitHeader(int handle);

    /// <summary>
    /// Converts a day, month and year into the library's numeric date value, returned through
    /// spssDate.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssConvertDate")]
    public static extern SpssReturnCodeEnum spssConvertDate(
                                                int day,
                                                int month,
                                                int year,
                                                out double spssDate);

    /// <summary>
    /// The handle is meaningful only when the returned code reports success. It is passed to every
    /// other call on this file.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssOpenWrite")]
    public static extern SpssReturnCodeEnum spssOpenWrite(
                                                     string fileName,
                                                     out int handle);

    /// <summary>
    /// Sets a string variable's value for the current case, using a handle from spssGetVarHandle.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetValueChar")]
    public static extern SpssReturnCodeEnum spssSetValueChar(
                                                     int handle,
                                                     double varHandle,
                                                     string value);

    /// <summary>
    /// Gets the Variable Hanlde for the give variable.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssGetVarHandle")]
    public static extern SpssReturnCodeEnum spssGetVarHandle(
      int handle,
      string varName,
      out double varHandle);

    /// <summary>
    /// Numeric counterpart of spssSetValueChar, taking the same handle pair.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetValueNumeric")]
    public static extern SpssReturnCodeEnum spssSetValueNumeric(
                                                     int handle,
                                                     double varHandle,
                                                     double value);

    /// <summary>
    /// Defines up to three missing values for a string variable; missingFormat says how the three
    /// slots are read.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarCMissingValues")]
    public static extern SpssReturnCodeEnum spssSetVarCMissingValues(
                                                            int handle,
                                                            string varName,
                                                            SpssMissingValueFormatEnum missingFormat,
                                                            string missingVal1,
                                                            string missingVal2,
                                                            string missingVal3);

    /// <summary>
    /// Sets the display column width for the named variable.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarColumnWidth")]
    public static extern SpssReturnCodeEnum spssSetVarColumnWidth(
      int handle,
      string varName,
      int columnWidth);

    /// <summary>
    /// Sets the variable label
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarLabel")]
    public static extern SpssReturnCodeEnum spssSetVarLabel(int handle,
                                                            string varName,
                                                            string varLabel);

    /// <summary>
    /// Numeric counterpart of spssSetVarCMissingValues; missingFormat selects how the three values
    /// are interpreted.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarNMissingValues")]
    public static extern SpssReturnCodeEnum spssSetVarNMissingValues(
                                                            int handle,
                                                            string varName,
                                                            SpssMissingValueFormatEnum missingFormat,
                                                            double missingVal1,
                                                            double missingVal2,
                                                            double missingVal3);

    /// <summary>
    /// Declares a variable; varType distinguishes numeric from string variables.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarName")]
    public static extern SpssReturnCodeEnum spssSetVarName(
                                                  int handle,
                                                  string varName,
                                                  int varType);
    /// <summary>
    /// Attaches a text label to one numeric value of the named variable.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarNValueLabel")]
    public static extern SpssReturnCodeEnum spssSetVarNValueLabel(
                                                          int handle,
                                                          string varName,
                                                          double value,
                                                          string label);
    /// <summary>
    /// Print format: type, decimals and width used when the value is displayed.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarPrintFormat")]
    public static extern SpssReturnCodeEnum spssSetVarPrintFormat(
                                                         int handle,
                                                         string varName,
                                                         SpssFormatTypeCodeEnum printType,
                                                         int printDec,
                                                         int printWidth);

    /// <summary>
    /// Write format, set with the same three parts as the print format.
    /// </summary>
    [DllImport("spssio32.dll", EntryPoint = "spssSetVarWriteFormat")]
    public static extern SpssReturnCodeEnum spssSetVarWriteFormat(
                                                         int handle,
                                                         string varName,
                                                         SpssFormatTypeCodeEnum writeType,
                                                         int writeDec,
                                                         int writeWidth);

// ReSharper restore ExceptionNotThrown
  }
}
