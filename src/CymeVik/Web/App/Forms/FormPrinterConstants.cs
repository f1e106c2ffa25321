/*
 * Holds two composite format strings for the html header printed above an encounter form, one with
 * a subject row and one without. Every CSS brace is doubled so String.Format emits single braces;
 * an undoubled brace would make formatting throw.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.Intervals;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.App.Forms
{
	public static class FormPrinterConstants
	{
		#region Public Constants

		/// <summary>
		/// Needs five arguments: {0} reference id, {1} site, {2} subject, {3} interval, {4}
		/// encounter date.
		/// </summary>
		public const String EncounterHeaderWithName =
@"
<style>
	.HeaderTable
	{{
		border-bottom: solid 1px DarkGray; 
		width: 100%;
	}}
	.HeaderTable TD
	{{
		white-space: nowrap;
		text-align: right;
		margin-right: 50px;
		font-weight: bold;
	}}
	.HeaderTable TD.Value
	{{
		width: 49%;
		text-align: left;
		font-weight: normal;
	}}
	.KeyField
	{{
		font-size: 16pt;
		font-weight: bold;
		color: blue;
	}}
</style>
<table class='HeaderTable'>
	<tr>
		<td>Reference Id:</td>
		<td class='Value KeyField'>{0}</td>
		<td>Site:</td>
		<td class='Value'>{1}</td>
		<td></td>
		<td></td>
	</tr>
	<tr>
		<td>Subject:</td>
		<td class='Value'>{2}</td>
		<td>Interval:</td>
		<td class='Value'>{3}</td>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{4}</td>
	</tr>
</table>
";

		/// <summary>
		/// Needs four arguments, and {2} is the encounter date here rather than the subject. For
		/// example, String.Format(this, "R1", "Site A", date, "Week 2") puts the date in the second
		/// row.
		/// </summary>
		public const String EncounterHeaderWithoutName =
@"
<style>
	.HeaderTable
	{{
		border-bottom: solid 1px DarkGray; 
		width: 100%;
	}}
	.HeaderTable TD
	{{
		white-space: nowrap;
		text-align: right;
		margin-right: 50px;
		font-weight: bold;
	}}
	.HeaderTable TD.Value
	{{
		width: 49%;
		text-align: left;
		font-weight: normal;
	}}
	.KeyField
	{{
		font-size: 16pt;
		font-weight: bold;
		color: blue;
	}}
</style>
<table class='HeaderTable'>
	<tr>
		<td>Reference Id:</td>
		<td class='Value KeyField'>{0}</td>
		<td>Site:</td>
		<td class='Value'>{1}</td>
	</tr>
	<tr>
		<td>Encounter Date:</td>
		<td class='Value KeyField'>{2}</td>
		<td>Interval:</td>
		<td class='Value'>{3}</td>
	</tr>
</table>
";

		#endregion Public Constants
	}
}
