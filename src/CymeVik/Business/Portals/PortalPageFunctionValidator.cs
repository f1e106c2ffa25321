/*
 * Keeps every function it is given and appends the errors from each function's Validate, so Errors
 * accumulates across all functions processed by one instance.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Portals
{
    public class PortalPageFunctionValidator : PortalPageFunctionProcessor
    {
        public List<CymeVikError> Errors { get; set; }

        public readonly IList<PortalPageFunction> Functions = new List<PortalPageFunction>();

        public PortalPageFunctionValidator()
        {
            Errors = new List<CymeVikError>();
        }

        public override void Process(PortalPageFunction function)
        {
            Functions.Add(function);
            Errors.AddRange(function.Validate());
        }
    }
}
