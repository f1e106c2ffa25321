/*
 * Looks up a loaded assembly by simple name in the current AppDomain, giving null when none
 * matches and an exception when two do.
 */
using System;
using System.Linq;
using System.Reflection;

namespace CymeVik.Common.Core
{
    public static class Assemblies
    {
        public static Assembly Business => GetAssembly("CymeVik.Business");

        private static Assembly GetAssembly(string assemblyName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(a => a.GetName().Name == assemblyName);
        }
    }
}
