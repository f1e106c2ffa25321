/*
 * Fixed English text for a button, its tooltip, group names and a heading; the private constructor
 * prevents instances.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsLabel
    {
        //////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string CONTINUE_BUTTON_TEXT = "Continue";
        /// <summary>
        /// Same text as the button label, but a separate constant lets either one change alone.
        /// </summary>
        public const string CONTINUE_BUTTON_TOOLTIP = "Continue";
        public const string DO_NOT_USE_INTERVALS_GROUP = "Do Not Use Intervals";
        public const string DATA_ENTRY_INTERVAL_GROUP = "Data Entry Interval Group";
        public const string FILTER_MANAGEMENT = "Filter Management";
        //////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsLabel()
        {
        }
    }
}
