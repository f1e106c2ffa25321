/*
 * Actions a form submission can request, numbered 0 to 10 in declaration order, each with a
 * Display name. None is zero, the default when no action is set.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models
{
	public enum FormAction
	{
		[Display(Name="None")]
		None = 0,
		[Display(Name="Back")]
		Back = 1,
		[Display(Name="Cancel")]
		Cancel = 2,
		[Display(Name = "Do Not Update Referrer")]
		DoNotUpdateUrlReferrer = 3,
		[Display(Name="Save")]
		Save = 4,
		[Display(Name="Save and Return")]
		SaveAndReturn = 5,
		[Display(Name="Delete")]
		Delete = 6,
		[Display(Name="Update")]
		Update = 7,
		[Display(Name="Copy")]
		Copy = 8,
		[Display(Name="Add")]
		Add = 9,
		[Display(Name="Import")]
		Import = 10
	}
}
