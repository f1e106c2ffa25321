/*
 * Decides whether a preference, identified by a component and a name, belongs to the fixed set
 * kept per customer ID. The static constructor fills a hash set once with four component/name
 * pairs, and IsByCustomerId normalizes the component and probes that set. The nested key struct
 * treats a null component and the global-preferences component, compared case-insensitively, as
 * the same in both equality and hashing. So a caller passing either one matches the entries stored
 * with a null component.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.UserNS
{
    public class UserPreferenceCategorizer
    {
        public const string GlobalPreferencesComponent = "globalPreferences";

        /// <summary>
        /// Special preferences that must be organized by customer ID.
        /// </summary>
        private static readonly HashSet<PreferenceNames> PreferencesByCustomerId;

        static UserPreferenceCategorizer()
        {
            PreferencesByCustomerId = new HashSet<PreferenceNames>();

            PreferencesByCustomerId.Add(new PreferenceNames(null, "Current.ProjectId"));
            PreferencesByCustomerId.Add(new PreferenceNames(null, "Current.AllProjects"));

            PreferencesByCustomerId.Add(new PreferenceNames("ui.subjects.recent", "list"));
            PreferencesByCustomerId.Add(new PreferenceNames("ui.queries.report", "site"));
        }

        public static bool IsByCustomerId(string component, string name)
        {
            // A null or empty name can never match, so it returns false before building a key.
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }

            // Empty or whitespace-only components collapse to null, so "" or "  " with name
            // "Current.ProjectId" finds the null-component entry.
            component = String.IsNullOrWhiteSpace(component) ? null : component;
            
            return PreferencesByCustomerId.Contains(new PreferenceNames(component, name));
        }

        /// <summary>
        /// Names of special preferences.
        /// </summary>
        private struct PreferenceNames : IEquatable<PreferenceNames>
        {
            private string Component { get; }
            private string Name { get; }

            public PreferenceNames(string component, string name)
            {
                Component = component;
                Name = name;
            }

            public override bool Equals(Object other)
            {
                return other != null && Equals((PreferenceNames) other);
            }

            public bool Equals(PreferenceNames other)
            {
                var thisComponent = String.Equals(Component, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase) ?
                    null : Component;

                var thatComponent = String.Equals(other.Component, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase) ?
                    null : other.Component;

                return String.Equals(thisComponent, thatComponent) &&
                    String.Equals(Name, other.Name);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Must normalize exactly as Equals does, so "GlobalPreferences" and null hash
                    // alike. Otherwise they would compare equal but land in different buckets, and
                    // the set lookup would miss.
                    var thatComponent = String.Equals(Component, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase) ?
                    null : Component;

                    return ((thatComponent != null ? thatComponent.GetHashCode() : 0) * 397) ^
                        (Name != null ? Name.GetHashCode() : 0);
                }
            }
        }
    }
}
