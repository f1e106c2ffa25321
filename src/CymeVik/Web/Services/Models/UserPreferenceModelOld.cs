/*
 * Maps a fixed set of seven user preferences between a dictionary of stored preference values and
 * typed properties. The constructor reads each key and falls back to a default when the key is
 * missing. ToList turns them back into preference values under the same keys. The key strings in
 * both places must match for a round trip to keep a value.
 */
using System.Collections.Generic;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;

namespace CymeVik.Web.Services.Models
{
    public class UserPreferenceModelOld
    {
        public bool AllProjects { get; set; }

        public string DateFormat { get; set; }

        public int NumberOfItemsPerPage { get; set; }

        public int? ProjectId { get; set; }

        public bool ShowWelcomeScreen { get; set; }
        

        public int EditorSize { get; set; }
        public int TableSize { get; set; }
        

        public UserPreferenceModelOld()
        {
        }

        /// <summary>
        /// Defaults apply only to absent keys: 20 items per page, 2 for both sizes, false for the
        /// flags, and null for the date format and project id.
        /// </summary>
        public UserPreferenceModelOld(IDictionary<string, UserPreferenceValue> preferenceDictionary)
        {
            AllProjects = GetPreferenceValue("Current.AllProjects", preferenceDictionary, false);
            // The casts on null fix T as string or int?, so the default can carry a type.
            DateFormat = GetPreferenceValue("Current.DateFormat", preferenceDictionary, (string)null);
            NumberOfItemsPerPage = GetPreferenceValue("Current.NumberOfItemsPerPage", preferenceDictionary, 20);
            ProjectId = GetPreferenceValue("Current.ProjectId", preferenceDictionary, (int?)null);
            ShowWelcomeScreen = GetPreferenceValue("ShowWelcomeScreen", preferenceDictionary, false);
            EditorSize = GetPreferenceValue("EditorSize", preferenceDictionary, 2);
            TableSize = GetPreferenceValue("TableSize", preferenceDictionary, 2);
        }

        /// <summary>
        /// Builds a new list of exactly seven entries each time, all with null in the third
        /// argument and true in the fifth. Each entry's value goes into the typed slot that matches
        /// its property.
        /// </summary>
        public IList<UserPreferenceValue> ToList(int customerId, int userId)
        {
            return new List<UserPreferenceValue>
            {
                new UserPreferenceValue(customerId, userId, null, "Current.AllProjects", true)
                    {BooleanValue = AllProjects},
                new UserPreferenceValue(customerId, userId, null, "Current.DateFormat", true) {Value = DateFormat},
                new UserPreferenceValue(customerId, userId, null, "Current.NumberOfItemsPerPage", true) {IntValue = NumberOfItemsPerPage},
                new UserPreferenceValue(customerId, userId, null, "Current.ProjectId", true) {IntNullableValue = ProjectId},
                new UserPreferenceValue(customerId, userId, null, "ShowWelcomeScreen", true) {BooleanValue = ShowWelcomeScreen},
                new UserPreferenceValue(customerId, userId, null, "EditorSize", true) {IntValue = EditorSize},
                new UserPreferenceValue(customerId, userId, null, "TableSize", true) {IntValue = TableSize}

            };
        }

        /// <summary>
        /// A present key has its Value text converted to T through TypeConvert.ChangeType, with the
        /// default passed along. An absent key returns the default without conversion.
        /// </summary>
        private static T GetPreferenceValue<T>(string id, IDictionary<string, UserPreferenceValue> preferenceDictionary, T defaultValue)
        {
            if (preferenceDictionary.TryGetValue(id, out UserPreferenceValue preferenceValue))
            {
                return TypeConvert.ChangeType(preferenceValue.Value, defaultValue);
            }

            return defaultValue;
        }
    }
}
