/*
 * Builds a lookup from page id and help section to help-file entries on a background thread, and
 * answers help URL queries from it. Initialize starts a thread that runs CreateMap. CreateMap
 * swaps in the dictionary returned by the subclass's CreateDictionary, or an empty one when
 * BaseUrl is empty or the build throws, and then sets the volatile ready flag. Lookups read
 * whichever dictionary is current, so a call made before the thread finishes searches the empty
 * initial map and gets null.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CymeVik.Common.Core.Applications
{
    public abstract class HelpUrlMap
    {
        private Thread _thread;
        private volatile bool _isReady;
        private Dictionary<string, HelpFileMapEntry> _helpUrlMap = 
            new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);

        public string BaseUrl { get; protected set; }
        internal bool IsReady { get { return _isReady; } private set { _isReady = value; } }

        protected abstract Dictionary<string, HelpFileMapEntry> CreateDictionary();

        public HelpFileMapEntry GetHelpFileMapEntry(string pageId, HelpSection section)
        {
            // The key is the page id, a dot and the section name: page "Editor" with section Help
            // gives "Editor.Help".
            string key = pageId + "." + section;

            HelpFileMapEntry entry;
            if (!_helpUrlMap.TryGetValue(key, out entry))
            {
                return null;
            }

            return entry;
        }

        public string GetHelpUrl(string pageId)
        {
            return GetUrl(pageId, HelpSection.Help);
        }

        public void Initialize()
        {
            _thread = new Thread(CreateMap);
            _thread.Start();
        }

        private void CreateMap()
        {
            IsReady = false;

            if (string.IsNullOrEmpty(BaseUrl))
            {
                _helpUrlMap = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);
                IsReady = true;
                return;
            }

            try
            {
                _helpUrlMap = CreateDictionary();
            }
            catch (Exception)
            {
                // A build that throws still ends with an empty map and IsReady set to true.
                _helpUrlMap = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);
            }
            IsReady = true;
        }

        private string GetUrl(string pageId, HelpSection section)
        {
            HelpFileMapEntry entry = GetHelpFileMapEntry(pageId, section);

            if (entry == null)
            {
                return null;
            }

            return entry.Url;
        }
    }
}
