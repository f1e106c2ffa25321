namespace CymeVik.Business.ProjectsNS
	{
	/// <summary>
	/// Stand-in site ids of the site summary rows that are not real sites: the rows that hold
	/// subjects with an unknown status, and the rows that hold missing data. Real site ids are
	/// positive, so these are negative.
	/// </summary>
	public enum NonRolloutValidationSite
		{
		Unknown = -1,
		MissingData = -2
		}
	}
