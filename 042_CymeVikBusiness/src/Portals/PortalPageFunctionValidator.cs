/*
 * Records every function passed to Process together with the errors its Validate returns, so a
 * caller can read both after the page's functions have been walked.
 */
namespace CymeVik.Business.Portals
{
    using System.Collections.Generic;

    using CymeVik.Common.Core.Errors;

    public class PortalPageFunctionValidator : PortalPageFunctionProcessor
    {
        public List<CymeVikError> Errors { get; set; }

        public readonly IList<PortalPageFunction> Functions = new List<PortalPageFunction>();

        public PortalPageFunctionValidator()
        {
            this.Errors = new List<CymeVikError>();
        }

        public override void Process(PortalPageFunction function)
        {
            this.Functions.Add(function);
            // Errors build up across calls, so one instance gathers the results for a whole walk.
            this.Errors.AddRange(function.Validate());
        }
    }
}
