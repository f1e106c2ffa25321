/*
 * Holds list request state: an optional page number, a search flag and a sort expression.
 */
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.App._mvc.Models
{
  public class ListModel
  {
    public int?   PageNumber       { get; set; }
    public bool   PerformSearch    { get; set; }
    public string SortExpression   { get; set; }
  }
}
