/*
 * Declares a callback type that takes one string of output and returns nothing.
 */
namespace CymeVik.Common.Core.AdministrationTool
{
	public delegate void OutputOccurredDelegate(string output);
}
