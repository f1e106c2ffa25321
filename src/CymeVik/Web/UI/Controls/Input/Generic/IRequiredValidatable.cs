namespace CymeVik.Web.UI.Controls.Input.Generic {
    /// <summary>
    /// Labeling and required-flag members shared by every validatable input. Required is nullable,
    /// so null is a third state besides true and false.
    /// </summary>
    public interface IRequiredValidatable {

        /// <summary>
        /// Gets or sets the field's entity name (for error messages)
        /// </summary>
        string EntityName { get; set; }

        /// <summary>
        /// Gets or sets the field's resource key for the translated label
        /// </summary>
        string LabelResourceKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input is required
        /// </summary>
        bool? Required { get; set; }

    }
}
