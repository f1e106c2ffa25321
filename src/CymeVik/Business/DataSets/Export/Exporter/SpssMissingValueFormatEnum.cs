namespace CymeVik.Business.DataSets.Export.Exporter {
	/// <summary>
	/// How many discrete missing values a variable gets (spssSetVarNMissingValues and
	/// spssSetVarCMissingValues); the value is the count, so SpssExporter may cast a count to it.
	/// </summary>
	public enum SpssMissingValueFormatEnum {
		SPSS_NO_MISSVAL = 0,
		SPSS_ONE_MISSVAL = 1,
		SPSS_TWO_MISSVAL = 2,
		SPSS_THREE_MISSVAL = 3
	}
}
