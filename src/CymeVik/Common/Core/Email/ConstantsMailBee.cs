/*
 * Holds a single license key string as a constant; the private constructor keeps the class from
 * being instantiated.
 */
namespace CymeVik.Common.Core.Email
{
    public class ConstantsMailBee
    {
        ////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////
        public const string LICENSE_KEY = "<mailbee-license-key>";
        /////////////////////////////////// END CONSTANT VARIABLES ///////////////////////////////////

        private ConstantsMailBee()
        {
        }
    }
}
