/*
 * Script language choices; None is zero, then VbScript and JavaScript.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ScriptLanguage
    {
        None, VbScript, JavaScript
    }
}
