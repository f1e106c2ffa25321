using System;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.UI.Controls.Input.Generic {
    /// <summary>
    /// A validatable control is a control that has a numebr of properties that help with the validation 
    /// of the contained information. 
    /// </summary>
    public interface IValidatable : IRequiredValidatable {

        /// <summary>
        /// A value indicating whether the validator should use client validation or not.
        /// </summary>
        bool EnableClientScript { get; }

        /// <summary>
        /// Gets or sets the maximum allowed string length
        /// </summary>
        int? Length { get; set; }

        /// <summary>
        ///  Gets the maximum allowable value for numeric fields
        /// </summary>
        object MaxValue { get; set; }

        /// <summary>
        /// Gets the minimum allowable value for numeric fields.
        /// </summary>
        object MinValue { get; set; }

        /// <summary>
        /// Gets or sets the field type
        /// </summary>
        Type Type { get; set; }
    }
}
