/*
 * Control ID strings for data set and filter grids, web panels, buttons and text fields, where
 * each value equals its constant's name. The class is not sealed, but its private constructor
 * still blocks instantiation.
 */
namespace CymeVik.Common.Core.Constants
{
    public class ConstantsWebIds
    {
        ////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////
        public const string DataSetGrid = "DataSetGrid";
        public const string DataSetInformationWebPanel = "DataSetInformationWebPanel";
        public const string DataSetsWebPanel = "DataSetsWebPanel";
        public const string ExpressionText = "ExpressionText";
        public const string FilterDrop = "FilterDrop";
        public const string FilterGrid = "FilterGrid";
        public const string FilterNameButton = "FilterNameButton";
        public const string FilterInformationWebPanel = "FilterInformationWebPanel";
        public const string FiltersWebPanel = "FiltersWebPanel";
        /// <summary>
        /// NameButton and NameText carry no DataSet or Filter prefix, unlike FilterNameButton.
        /// </summary>
        public const string NameButton = "NameButton";
        public const string NameText = "NameText";
        ///////////////////////////////// END CONSTANT VARIABLES ///////////////////////////////////

        private ConstantsWebIds()
        {
        }
    }
}
