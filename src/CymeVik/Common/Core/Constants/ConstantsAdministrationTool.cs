
/*
 * Registry key paths, written without a hive prefix, for IIS virtual roots and IIS installation
 * details; the private constructor blocks instantiation.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsAdministrationTool
    {
        ////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////
        public const string IIS_VIRTUAL_ROOT_REGISRY_KEY = "System\\CurrentControlSet\\Services\\W3SVC\\Parameters\\Virtual Roots";
        public const string IIS_SOFTWARE_REGISTRY_KEY = "Software\\Microsoft\\InetStp";
        /////////////////////////////////// END CONSTANT VARIABLES ///////////////////////////////////

        private ConstantsAdministrationTool()
        {
        }
    }
}
