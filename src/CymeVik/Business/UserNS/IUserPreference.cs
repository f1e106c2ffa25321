namespace CymeVik.Business.UserNS
{
    /// <summary>
    /// Represents a user preference as an entity.
    /// </summary>
    public interface IUserPreference
    {
        /// <summary>
        /// Gets the customer id.
        /// </summary>
        int? CustomerId { get; }

        /// <summary>
        /// Gets or sets the component subkey for the preference.
        /// </summary>
        /// <remarks>
        /// Preferences can be hierarchical, typically in the form [component].[key].
        /// </remarks>
        string Component { get; set; }

        /// <summary>
        /// Gets or sets the preference's key name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the preference's value as a <see cref="string"/>.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets or sets the preference's value as a <see cref="bool"/>.
        /// </summary>
        bool BooleanValue { get; set; }


        /// <summary>
        /// Sets the preference's value as a <see cref="System.DateTime"/>.
        /// </summary>
        System.DateTime DateTimeValue { set; }

        /// <summary>
        /// Gets or sets the preference's value as a <see cref="System.DateTime"/>.
        /// </summary>
        System.DateTime? DateTimeNullableValue { get; set; }

        /// <summary>
        /// Gets or sets the preference's value as a <see cref="int"/>.
        /// </summary>
        int IntValue { set; }

        /// <summary>
        /// Gets or sets the preference's value as a <see cref="int"/>.
        /// </summary>
        int? IntNullableValue { get; set; }

        /// <summary>
        /// Gets the preference's non-null value as a <see cref="string"/>.
        /// </summary>
        string NonNullStringValue { get; }

        /// <summary>
        /// Each overload stores its value in the string form read back through Value.
        /// </summary>
        void SetValue(string value);

        void SetValue(bool value);

        void SetValue(System.DateTime value);

        /// <summary>
        /// A null argument clears the value.
        /// </summary>
        void SetValue(System.DateTime? value);

        void SetValue(int value);

        /// <summary>
        /// A null argument clears the value.
        /// </summary>
        void SetValue(int? value);
    }
}
