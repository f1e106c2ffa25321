/*
 * Image sizes. Each R member's value equals the number in its name, and Custom is 97.
 */
namespace CymeVik.Common.Core.Applications
{
    public enum ImageResolution
    {
        NotSet,

        R16 = 16,

        R24 = 24,

        R32 = 32,

        R48 = 48,

        R64 = 64,

        R96 = 96,

        Custom = 97
    }


}
