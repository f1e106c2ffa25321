/*
 * Marks a model type or property whose posted values the model binder takes as plain text, without
 * decryption.
 */
using System;

namespace CymeVik.Web.UI.Core.Mvc
{
    public class DoNotEncryptParametersAttribute : Attribute
    {
        public DoNotEncryptParametersAttribute()
        {
        }
    }
}
