namespace CymeVik.Business.DataSets.Export.Exporter {
	/// <summary>
	/// Status code that every SPSS I/O module call returns (SpssDll); 0 means success.
	/// </summary>
	public enum SpssReturnCodeEnum {
		SPSS_OK = 0
	}
}
