
/*
 * Root-relative URLs, each starting with /Shared/, that name shared client-side JavaScript files;
 * the private constructor keeps the class from being instantiated.
 */
namespace CymeVik.Common.Core.Constants
{
    public class ConstantsJavascriptUrl
    {
        ////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////
        public const string DATASET_SUMMARY_GRID = "/Shared/DataSetSummaryGrid.js";
        public const string VARIABLE_PANEL = "/Shared/VariablePanel.js";
        public const string WEB_GRID = "/Shared/st_webgrid.js";
        public const string WEB_TREE = "/Shared/CymeVikWebTree.js";
        public const string XML_UTILS = "/Shared/st_xmlutils.js";
        /////////////////////////////////// END CONSTANT VARIABLES ///////////////////////////////////

        private ConstantsJavascriptUrl()
        {
        }
    }
}
