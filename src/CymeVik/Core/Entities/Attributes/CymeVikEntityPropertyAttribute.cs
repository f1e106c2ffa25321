using System;

namespace CymeVik.Core.Entities.Attributes
{
    /// <summary>
    /// Marks an entity property that belongs to the entity's state; IncludeInHashCode says whether
    /// its value takes part in the entity's hash code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CymeVikEntityPropertyAttribute : Attribute
    {
        public bool IncludeInHashCode { get; set; }
    }
}
