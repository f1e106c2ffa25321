/*
 * Builds a case-insensitive lookup from help ids to help entries by reading a CSV mapping file.
 * Each row's Url column is prefixed with a base address made from the help root plus display/stx/.
 * The constructor sets the file path and BaseUrl before calling Initialize, and CreateDictionary
 * reads both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications
{
	public class ConfluenceHelpUrlMap : HelpUrlMap
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly string _mappingFile;

		private const string WikiSpaceUrlTemplate = "{0}display/stx/";

		public ConfluenceHelpUrlMap(string helpBaseUrl, string mappingFile)
		{
			_mappingFile = mappingFile;
			// The slash is ensured first so the template yields, for a root of "help",
			// "help/display/stx/" rather than "helpdisplay/stx/".
			helpBaseUrl = StringUtils.EnsureEndsWith(helpBaseUrl, "/");
			this.BaseUrl = String.Format(WikiSpaceUrlTemplate, helpBaseUrl);
			this.Initialize();
		}

		protected override Dictionary<string, HelpFileMapEntry> CreateDictionary()
		{
			var result = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);

			// A missing file is logged and gives an empty map instead of an exception.
			if (!File.Exists(_mappingFile))
			{
				Logger.Error("Mapping file: {0}, does not exist", _mappingFile);
				return result;
			}

			using (var stream = File.OpenRead(_mappingFile))
			{
				CsvReader reader = new CsvReader(stream, hasHeaderRow: true);
				while (reader.NextLine())
				{
					var helpId = reader["HelpId"];
					var url = reader["Url"];
					var title = reader["Title"];
					var imageName = reader["ImageName"];
					var resolution = reader["Resolution"];

					HelpFileMapEntry spec = new HelpFileMapEntry(helpId, BaseUrl + url, title, imageName, resolution);
					// Add throws if two rows share a HelpId, compared ignoring case.
					result.Add(spec.HelpId, spec);
				}
			}

			return result;
		}
	}
}
