// Stand-in for ClearScript (namespace Microsoft.ClearScript): the value host code gets for a script's
// undefined. Written for this project from the calls its code makes; it is not the vendor's code.
namespace Microsoft.ClearScript
{
    public sealed class Undefined
    {
        public static readonly Undefined Value = new Undefined();

        private Undefined()
        {
        }

        public override string ToString()
        {
            return "[undefined]";
        }
    }
}
