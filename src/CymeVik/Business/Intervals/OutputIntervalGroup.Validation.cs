using CymeVik.Business.Core;
using CymeVik.Business.Metadata;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// Models a OutputIntervalGroup entity in the CymeVik system.
	/// </summary>
	public partial class OutputIntervalGroup
	{
	}
}
