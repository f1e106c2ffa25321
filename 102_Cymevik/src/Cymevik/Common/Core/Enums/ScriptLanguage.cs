/*
 * The languages a script can be written in; None is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ScriptLanguage
    {
        None = 0,
        VbScript = 1,
        JavaScript = 2,
    }
}
