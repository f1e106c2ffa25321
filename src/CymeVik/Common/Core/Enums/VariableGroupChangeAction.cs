/*
 * Fixed set of change actions, each pairing a one-character code with a display description; the
 * constructor is private, so only the two static instances can exist.
 */
namespace CymeVik.Common.Core.Enums
{
    public sealed class VariableGroupChangeAction
    {
        public static readonly VariableGroupChangeAction PUBLISH = new VariableGroupChangeAction('P', "Publish");

        public static readonly VariableGroupChangeAction UNPUBLISH = new VariableGroupChangeAction('U', "Un-publish");
        private readonly char _code;

        // Fields
        private readonly string _description;

        // Methods
        private VariableGroupChangeAction(char code, string description)
        {
            _description = description;
            _code = code;
        }
    }
}
