/*
 * Holds a case-insensitive map from page id and help section to help file entries, built on a
 * background thread. Initialize starts the thread, which asks the subclass's CreateDictionary for
 * the map only when BaseUrl is set, then swaps the result in and sets IsReady. Until the swap,
 * lookups read the empty starting map and return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CymeVik.Common.Core.Help;

namespace CymeVik.Common.Core.Applications
{
    public abstract class HelpUrlMap
    {
        private Dictionary<string, HelpFileMapEntry> _helpUrlMap = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);

        private Thread _thread = null;

        public string BaseUrl { get; protected set; }

        public HelpFileMapEntry GetHelpFileMapEntry(string pageId, HelpSection section)
        {
            // Keys join the page id and the section name, e.g. page id "Orders" with
            // HelpSection.Help gives "Orders.Help"; the dictionary's comparer ignores case.
            string key = pageId + "." + section.ToString();

            HelpFileMapEntry value;

            if (_helpUrlMap.TryGetValue(key, out value) == false)
            {
                return null;
            }

            return value;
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
            // IsReady is cleared first so it reads false while a rebuild started by another
            // Initialize call is running.
            IsReady = false;

            if (string.IsNullOrEmpty(BaseUrl))
            {
                _helpUrlMap = new Dictionary<string, HelpFileMapEntry>(StringComparer.OrdinalIgnoreCase);

                IsReady = true;

                return;
            }

            // Any exception from CreateDictionary leaves an empty map, so lookups return null
            // instead of failing.
            try
            {
                _helpUrlMap = CreateDictionary();
            }
            catch (Exception)
            {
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

        /// <summary>
        /// Volatile so the flag written on the background thread is seen by other threads without a
        /// lock.
        /// </summary>
        private volatile bool _isReady = false;

        internal bool IsReady
        {
            get { return _isReady; }
            private set { _isReady = value; }
        }

        protected abstract Dictionary<string, HelpFileMapEntry> CreateDictionary();
    }
}
