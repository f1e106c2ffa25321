/*
 * Loads help-topic entries from a CSV mapping file into a case-insensitive map keyed by help id.
 * The Url column of each row is prefixed with a base address ending in display/stx/.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Help
{
    public class ConfluenceHelpUrlMap : HelpUrlMap
    {
        const string WikiSpaceUrlTemplate = "{0}display/stx/";
        private readonly string _mappingFile;
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public ConfluenceHelpUrlMap(string helpBaseUrl, string mappingFile)
        {
            // CreateDictionary reads _mappingFile and BaseUrl, so both are assigned before
            // Initialize() is called.
            _mappingFile = mappingFile;
            helpBaseUrl = StringUtils.EnsureEndsWith(helpBaseUrl, "/");
            BaseUrl = string.Format(WikiSpaceUrlTemplate, helpBaseUrl);
            Initialize();
        }

        protected override Dictionary<string, HelpFileMapEntry> CreateDictionary()
        {            
            // Ignore-case keys let a lookup for "AddSubject" find an entry stored as "addsubject".
            var dictionary = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);         

            // A missing file is logged and yields an empty map rather than an exception.
            if (!File.Exists(_mappingFile))
            {
                Logger.Error("Mapping file: {0}, does not exist", _mappingFile);
                return dictionary;
            }

            using (var fileStream = File.OpenRead(_mappingFile))
            {
                var reader = new CsvReader(fileStream, true);
                while (reader.NextLine())
                {
                    var helpId = reader["HelpId"];
                    var url = reader["Url"];
                    var title = reader["Title"];
                    var imageName = reader["ImageName"];
                    var resolution = reader["Resolution"];

                    var entry = new HelpFileMapEntry(helpId, BaseUrl + url, title, imageName, resolution);

                    // Add throws ArgumentException when two rows share a help id, compared after
                    // trimming and without regard to case.
                    dictionary.Add(entry.HelpId, entry);
                }
            }

            return dictionary;
        }
    }
}
