/*
 * Builds the metadata dictionary from a new T2, created through its parameterless constructor.
 */
using System;

namespace CymeVik.Common.Core.Entities
{
    public class ModelMetadata<T1, T2> : ModelMetadataBase
    {
        protected ModelMetadata()
            : base(Activator.CreateInstance<T2>())
        {
        }
    }
}
