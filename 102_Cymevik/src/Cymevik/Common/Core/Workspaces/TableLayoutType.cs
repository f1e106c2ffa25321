/*
 * Table layout styles. The declared order differs from the numeric order: Basic is 1 and
 * DataViewPreview is 5, and no member is zero.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Workspaces
{
	public enum TableLayoutType
	{
		[Display(Name="DataView Preview")]
		DataViewPreview = 5,
		[Display(Name = "Default")]
		Default = 2,
		[Display(Name = "Ama")]
		AMA = 3,
		[Display(Name = "Apa")]
		APA = 4,
		[Display(Name = "Basic")]
		Basic = 1,
	}
}
