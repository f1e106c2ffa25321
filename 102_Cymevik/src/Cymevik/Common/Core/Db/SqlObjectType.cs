/*
 * Classifies the database objects that SQL work can touch. The member Type is displayed as "Table
 * Type", so its label and name differ.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Db
{
	public enum SqlObjectType
	{
		[Display(Name="Not Set")]
		NotSet = 0,
		[Display(Name="Database")]
		Database = 1,
		[Display(Name="Function")]
		Function = 2,
		[Display(Name="Table")]
		Table = 3,
		[Display(Name="Index")]
		Index = 4,
		[Display(Name="Role")]
		Role = 5,
		[Display(Name="Stored Procedure")]
		StoredProcedure = 6,
		[Display(Name="Table Type")]
		Type = 7,
		[Display(Name="Patch")]
		Patch = 8
	}
}
