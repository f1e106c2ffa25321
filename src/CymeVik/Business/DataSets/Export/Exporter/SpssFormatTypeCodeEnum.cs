namespace CymeVik.Business.DataSets.Export.Exporter {
	/// <summary>
	/// Print and write format codes of the SPSS I/O module (spssSetVarPrintFormat,
	/// spssSetVarWriteFormat).
	/// </summary>
	public enum SpssFormatTypeCodeEnum {
		SPSS_FMT_DATE = 20
	}
}
