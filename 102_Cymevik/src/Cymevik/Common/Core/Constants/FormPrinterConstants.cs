/*
 * Holds two HTML header templates for printed encounter forms. Each template is a style block
 * followed by a two-row table with positional placeholders. The braces in the CSS are doubled
 * because they are escapes for composite formatting: string.Format turns each pair into a single
 * brace and fills only the numbered slots.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class FormPrinterConstants
	{
		/// <summary>
		/// Slots by label: 0 is the reference id, 1 the site, 2 the subject, 3 the interval and 4
		/// the encounter date.
		/// </summary>
		public const string EncounterHeaderWithName = @"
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
		/// Same styling but with no subject row, so the slots shift: here slot 2 is the encounter
		/// date and 3 the interval.
		/// </summary>
		public const string EncounterHeaderWithoutName = @"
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
	}
}
