/*
 * Acts as a preference store with fixed placeholders: both IDs are -1, each lookup builds a new
 * preference, listing yields nothing, and persisting does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.UserNS
{
    /// <summary>
    /// Dummy implementation of <see cref="IUserPreferences"/> used when no user is logged in.
    /// </summary>
    public class DummyUserPreferences : IUserPreferences
    {
        public int CustomerId
        {
            get { return -1; }
        }

        public int UserId
        {
            get { return -1; }
        }

        public IUserPreference GetUserPreference(string key)
        {
            // The returned preference carries the requested key with a null string value, so
            // callers get an object rather than null even for unknown keys.
            return new UserPreferenceValue(-1, -1, key, (String) null, false);
        }

        public IEnumerable<IUserPreference> GetUserPreferences()
        {
            return Enumerable.Empty<IUserPreference>();
        }

        public void PersistChanges()
        {
        }
    }
}
