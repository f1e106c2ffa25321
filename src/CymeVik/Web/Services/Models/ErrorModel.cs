using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// An error as a client receives it: the definition's code, name and type, and the values of
    /// its parameters by parameter name.
    /// </summary>
    public class ErrorModel
    {
        public int Code { get; set; }

        public string Name { get; set; }

        public ErrorType Type { get; set; }

        public IDictionary<string, object> Parameters { get; set; }

        public ErrorModel()
        {
        }

        public ErrorModel(CymeVikError error)
        {
            Code = error.ErrorDefinition.ErrorCode;
            Name = error.ErrorDefinition.Name;
            Type = error.ErrorDefinition.Type;
            Parameters = error.Parameters.ToDictionary(p => p.Key.ToString(), p => p.Value);
        }
    }
}
