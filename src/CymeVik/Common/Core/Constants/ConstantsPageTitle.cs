/*
 * Holds the Data Set Management page title as a constant; the private constructor keeps the class
 * from being instantiated.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsPageTitle
    {
        //////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string DATASET_MANAGEMENT = "Data Set Management";
        //////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsPageTitle()
        {
        }
    }
}
