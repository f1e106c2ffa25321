namespace CymeVik.Business.UserNS
{
    /// <summary>
    /// Models an entity type that contains name/value pairs of user values that are per user and customer and which are related 
    /// to UI components such as tasks, help balloons and other transient information.
    /// </summary>
    /// <remarks>
    /// Preferences are modeled differently from other settings data. They are typically more ephemeral in nature and don't model
    /// data that is critical to application behavior or are as globally used as other settings data. Therefore to improve performance
    /// and code simplicity, the preferences object is cloned for the duration of reading and saving the data.
    /// </remarks>    
    public interface IUserPreferences
    {
        /// <summary>
        /// Gets the customer id.
        /// </summary>
        int CustomerId { get; }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        int UserId { get; }

        /// <summary>
        /// Gets a <see cref="IUserPreference"/> from a concatenated component/key name.
        /// </summary>
        /// <param name="key">Combined component and key name.</param>
        IUserPreference GetUserPreference(string key);

        /// <summary>
        /// Enumerates the <see cref="IUserPreference"/>s.
        /// </summary>
        System.Collections.Generic.IEnumerable<IUserPreference> GetUserPreferences();

        /// <summary>
        /// Persists instance changes.
        /// </summary>
        void PersistChanges();
    }
}
