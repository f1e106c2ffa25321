/*
 * Declares a public class with no fields, properties or methods.
 */
using System.Web;

namespace CymeVik.Common.Core.ReportingServices
{
    public class ReportExecutor
    {
    }
}
