/*
 * Holds two composite-format HTML snippets, each a style block followed by a two-row header table.
 * One version includes a Subject cell and the other leaves it out, and the two place their values
 * at different argument positions.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class FormPrinterConstants
	{
		/// <summary>
		/// Braces in the CSS are doubled so that string.Format emits single braces; single braces
		/// there would be read as format items and throw FormatException. It takes five arguments:
		/// {0} reference id, {1} site, {2} subject, {3} interval and {4} encounter date.
		/// </summary>
		public const string EncounterHeaderWithName =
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
		/// It takes four arguments in a different order from the named version: {2} is the
		/// encounter date and {3} the interval.
		/// </summary>
		public const string EncounterHeaderWithoutName =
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
	}
}
