/*
 * Decides whether the application is inside a scheduled maintenance lock. It reads a JSON list of
 * windows from maintenanceWindow.json in the content directory. The single instance loads the file
 * at construction and reloads it whenever a file watcher sees the file written. Each load clears
 * the previous windows and error, checks every entry, sorts them by start time and keeps only
 * those not yet over. Any load error is recorded in InvalidReason instead of being thrown.
 * IsInMaintenanceWindow then reports true only while an enabled lockApplication window is running;
 * a missing, empty or invalid file means no lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;

using NLog;

using CymeVik.Business.Config;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    public class MaintenanceWindow
    {
        private const string LockApplicationAction = "lockApplication";
        internal const string FileName = "maintenanceWindow.json";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created when the type is first used; field initializers such as Directory run before the
        /// constructor body, so the constructor can already use it.
        /// </summary>
        public static MaintenanceWindow Instance = new MaintenanceWindow();

        internal readonly string Directory = ApplicationContext.CymeVikDbSettings.PhysicalContentDirectory;
        private readonly FileSystemWatcher _fileWatcher = new FileSystemWatcher();
        private readonly object _lockObject = new object();
        /// <summary>
        /// Written only inside _lockObject by PopulateMaintenanceWindows, which replaces the whole
        /// list rather than changing it.
        /// </summary>
        internal IList<Window> MaintenanceWindows;


        /// <summary>UNIT TESTING ONLY. Set this to get a testing result from IsInMainteanceWindow</summary>
        internal bool? IsInMaintenanceWindowTestingOverride { private get; set; }

        // Placed any exception messages from loading the maintenance window file.
        // Null if the maintenance window is valid
        public string InvalidReason { get; set; }

        public bool IsInMaintenanceWindow
        {
            get
            {
                // A non-null testing override short-circuits all file-based logic.
                if (IsInMaintenanceWindowTestingOverride != null) return (bool)IsInMaintenanceWindowTestingOverride;

                IList<Window> windows;
                lock (_lockObject)
                {
                    // Copies the reference under the lock so the checks below work on one list
                    // even if a reload replaces the field meanwhile.
                    windows = MaintenanceWindows;
                }
                // An invalid load reports no maintenance, as does a missing file or an empty list.
                if (windows == null || windows.Count == 0 || !Valid)
                {
                    return false;
                }

                // Follwing is an optimization that could be eliminated if desired. It will always check the first window,
                // precluding a loop through the other windows. Most likely there are not many windows in the list anyway
                if (CurrentlyInMaintenanceWindow(windows[0]))
                {
                    return true;
                }

                if (windows.Count > 1)
                {
                    foreach (var mw in windows)
                    {
                        if (CurrentlyInMaintenanceWindow(mw))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        // Will be true if the maintenance file is not found OD it is valid
        public bool Valid
        {
            // True when InvalidReason is null or empty, which includes a missing or blank file.
            get
            {
                return string.IsNullOrEmpty(InvalidReason);
            }
        }

        private MaintenanceWindow()
        {
            // When the directory does not exist, the watcher gets no path and raising events stays
            // off, so the file is read once here and never reloaded.
            var directoryValid = IsDirectoryValid(Directory);
            if (directoryValid)
            {
                _fileWatcher.Path = Directory;
            }
            _fileWatcher.Filter = FileName;
            // Only last-write changes to the exact file name trigger a reload.
            _fileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            _fileWatcher.Changed += FileWatcherOnChanged;
            _fileWatcher.EnableRaisingEvents = directoryValid;
            PopulateMaintenanceWindows();
        }

        private static bool CurrentlyInMaintenanceWindow(Window maintenanceWindow)
        {
            // Only enabled windows whose action is lockApplication can lock the application.
            if (maintenanceWindow.Action == LockApplicationAction && maintenanceWindow.Enabled)
            {
                // Start times are already in UTC from the client
                if (maintenanceWindow.StartTime.DateTime.UtcDateTime < DateTime.UtcNow)
                {
                    // Both bounds are strict: a window starting 10:00 UTC for 2 hours is active
                    // only while now is after 10:00 and before 12:00.
                    if (maintenanceWindow.StartTime.DateTime.UtcDateTime + maintenanceWindow.Duration > DateTime.UtcNow)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsDirectoryValid(string directory)
        {
            return System.IO.Directory.Exists(directory);
        }

        internal void PopulateMaintenanceWindows(string testingFilePath = null)
        {
            Logger.Trace("MAINTENANCE WINDOW: Loading maintenance window file");
            var count = 0;
            lock (_lockObject)
            {
                // Clearing both values first means a missing or unreadable file leaves no windows
                // from a previous load active.
                MaintenanceWindows = null;
                InvalidReason = null;
                var filePath = testingFilePath ?? Path.Combine(Directory, FileName);
                if (!File.Exists(filePath))
                {
                    Logger.Trace("MAINTENANCE WINDOW: file {0} not found", filePath);
                    return;
                }
                var fileContents = GetFileContents(filePath);
                var data = GetJsonAsObjects(fileContents);
                // An empty list returns false without setting InvalidReason, so the load counts as
                // valid with no windows.
                if (HaveValidMaintenanceWindows(data))
                {
                    MaintenanceWindows = OrderAndFilterData(data);
                }
                count = MaintenanceWindows?.Count ?? 0;
            }
            // Read outside the lock, after this call has finished writing it.
            if (InvalidReason == null)
            {
                Logger.Trace("MAINTENANCE WINDOW: Loaded maintenance window file without errors. Found " + count + " maintenance windows");
            }
            else
            {
                Logger.Error("MAINTENANCE WINDOW: Did not successfully load maintenance window file: " + InvalidReason);
            }
        }

        private IList<Window> OrderAndFilterData(IEnumerable<Window> dataCollection)
        {
            if (dataCollection == null) return null;
            var data = new List<Window>();
            try
            {
                // Sorting by start time puts the earliest window first, which the first-window
                // check in IsInMaintenanceWindow relies on.
                dataCollection = dataCollection.OrderBy(d => d.StartTime.DateTime.UtcDateTime);
                foreach (var mw in dataCollection)
                {
                    // Start times are already in UTC from the client
                    if (mw.StartTime.DateTime.UtcDateTime + mw.Duration < DateTime.UtcNow)
                    {
                        continue;
                    }
                    data.Add(mw);
                    Logger.Trace(mw);
                }
            }
            catch (Exception e)
            {
                // The list built before the exception is still returned, while InvalidReason marks
                // the load invalid.
                InvalidReason = "Could not OrderAndFilterData. Exception: " + e.Message;
            }
            return data;
        }

        private void FileWatcherOnChanged(object sender, FileSystemEventArgs e)
        {
            // Watcher events arrive on a separate thread, which is why the reload works inside the
            // shared lock.
            PopulateMaintenanceWindows();
        }

        /// <summary>Return Json as collection. Exceptions are trapped here and recorded in instance</summary>
        /// <param name="json">The json.</param>
        private IList<Window> GetJsonAsObjects(string json)
        {
            if (json == null) return null;
            IEnumerable<Window> value = null;
            try
            {
                // A null result sets InvalidReason; a thrown exception sets a different message
                // that also includes the JSON text.
                value = JsonUtils.FromJson<IEnumerable<Window>>(json, true);
                if (value == null)
                {
                    InvalidReason = "Could not convert Json in Maintenance Window file to objects. Json: " + json;
                }
            }
            catch (Exception e)
            {
                InvalidReason = "Unexpected exception when trying convert Json in Maintenance Window file to objects: " + e.Message +
                                ". JSON: " + json; ;
            }
            if (value == null) return null;
            // Copied into a list so later code can index and count it.
            return value.ToList();
        }

        private string GetFileContents(string fileName)
        {
            try
            {
                var value = File.ReadAllText(fileName);
                // A blank or whitespace-only file yields null without an error, which ends as a
                // valid load with no windows.
                return string.IsNullOrWhiteSpace(value) ? null : value;
            }

            catch (ArgumentException e)
            {
                InvalidReason = "Maintenance Window file path (" + fileName + ") has invalid characters: " + e.Message;
            }
            catch (DirectoryNotFoundException e)
            {
                InvalidReason = "Maintenance Window file path (" + fileName + ") has invalid directory: " + e.Message;
            }
            catch (FileNotFoundException e)
            {
                InvalidReason = "File Not Found Exception trying to read Maintenance Window file path (" + fileName + "): " + e.Message;
            }
            catch (IOException e)
            {
                InvalidReason = "IO Exception trying to read Maintenance Window file path (" + fileName + "): " + e.Message;
            }
            catch (NotSupportedException e)
            {
                InvalidReason = "Maintenance Window file path (" + fileName + ") is in an invalid format: " + e.Message;
            }
            catch (System.Security.SecurityException e)
            {
                InvalidReason = "Application does not have required permission to read Maintenance Window file path (" + fileName + "): " + e.Message;
            }
            catch (Exception e)
            {
                InvalidReason = "Unexpected exception when trying to read Maintenance Window file path (" + fileName + "): " + e.Message;
            }

            // Reached only after one of the catches has set InvalidReason.
            return null;
        }

        private bool HaveValidMaintenanceWindows(IList<Window> data)
        {
            // A null or empty list fails here without an InvalidReason.
            if (data == null || !data.Any()) return false;

            // Stops at the first bad entry, so the reason names only that window's description.
            foreach (var window in data)
            {
                if (window.StartTime == null)
                {
                    InvalidReason = "No start time for window " + window.Description;
                    return false;
                }
                // A zero duration counts as missing.
                if (window.Duration == default(TimeSpan))
                {
                    InvalidReason = "No duration for window " + window.Description;
                    return false;
                }
                if (string.IsNullOrEmpty(window.Action))
                {
                    InvalidReason = "No action for window " + window.Description;
                    return false;
                }
            }
            return true;
        }


        public class Window
        {
            public int Id { get; set; }
            public bool Enabled { get; set; }
            public string Description { get; set; }
            public string Action { get; set; }
            

            public CymeVikDateTime StartTime { get; set; }
            public TimeSpan Duration { get; set; }

            /// <summary>
            /// Used by the trace logging of each window kept by OrderAndFilterData.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAINTENANCE WINDOW {0}. Enabled: {1}, start: {2} for: {3}. Description: {4}", Id, Enabled, StartTime, Duration, Description);
            }
        }
    }
}
