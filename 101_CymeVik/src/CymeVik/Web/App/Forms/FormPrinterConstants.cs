/*
 * Holds two HTML header templates for printed encounter forms, each a style block followed by a
 * table whose value cells are composite format placeholders. The two differ in whether a subject
 * cell appears.
 */
using System;
using System.Web;
using CymeVik.Web.UI;

namespace CymeVik.Web.App.Forms
{
    /// <summary>
    /// Static values that are should be translated when printing forms.
    /// </summary>
    public static class FormPrinterConstants
    {
        /// <summary>
        /// Takes five arguments: {0} reference id, {1} site, {2} subject, {3} interval, {4}
        /// encounter date. CSS braces are doubled so String.Format emits single braces instead of
        /// reading them as placeholders.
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
        /// Takes four arguments in a different order from the named version: {2} is the encounter
        /// date and {3} the interval, so one argument list cannot serve both templates.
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
    }
}
