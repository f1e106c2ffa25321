/*
 * Extends required-field settings with type, length and range limits for validation; MinValue and
 * MaxValue are untyped objects.
 */
using System;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public interface IValidatable : IRequiredValidatable
    {
        bool EnableClientScript { get; }
        Type Type { get; set; }
        int? Length { get; set; }
        object MaxValue { get; set; }
        object MinValue { get; set; }
    }
}
