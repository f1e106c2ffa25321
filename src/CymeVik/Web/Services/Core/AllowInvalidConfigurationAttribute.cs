/*
 * Marker attribute for controllers or actions that carries one read-only flag,
 * OnlyForWindowsAdmin, set once through its constructor.
 */
using System;

namespace CymeVik.Web.Services.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class AllowInvalidConfigurationAttribute : Attribute
    {
        public bool OnlyForWindowsAdmin { get; private set; }

        public AllowInvalidConfigurationAttribute(bool onlyForWindowsAdmin)
        {
            OnlyForWindowsAdmin = onlyForWindowsAdmin;
        }
    }
}
