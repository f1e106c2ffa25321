/*
 * Validates a descriptive-statistics template for a variable type. It returns null when the
 * template is valid, or an HTML fragment of error messages otherwise.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.Http;
using CymeVik.Business.Workspaces.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
  public class LegacyDataViewItemTemplateController : ApiController
  {
    [Route("data-view-item-template")]
    [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
    public object GetAnalysis(string template, int variableType, bool hasCategories)
    {
      var varType = VariableType.GetByInt(variableType);

      return BuildErrorMessage(DescriptiveStatisticsProcessor.ValidateTemplate(template, varType, hasCategories));
    }

    private static string BuildErrorMessage(IList<CymeVikError> errors)
    {
      if (errors.Count == 0)
      {
        return null;
      }

      // Errors are grouped by definition, and a repeat folds its first parameter into the first
      // error's. For example, two errors of one definition with parameters "a" and "b" yield one
      // message built with "a,b". The first error object is changed in place.
      var dict = new Dictionary<ErrorDefinition, CymeVikError>();
      foreach (var error in errors)
      {
        CymeVikError existing;
        if (dict.TryGetValue(error.ErrorDefinition, out existing))
        {
          // Just brutalize the existing one to include this parameter...
          existing.ParameterValues[0] = existing.ParameterValues[0] + "," + error.ParameterValues[0];
        }
        else
        {
          dict.Add(error.ErrorDefinition, error);
        }
      }

      var sb = new StringBuilder();
      foreach (var error in dict.Values)
      {
        // Every message, including the last, is followed by a <br/> tag.
        sb.Append(error.ToValidationMessage().GetErrorMessage()).Append("<br/>");
      }

      return sb.ToString();
    }
  }
}
