/*
 * Builds a read-only report summary (ID, name, description) from explicit values, a typed DataSet
 * row or any descriptive entity. Each constructor sets all three properties, and the private
 * setters keep them fixed afterwards.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiReportModel
  {
    public int Id { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }

    public ApiReportModel(int id, string name, string description)
    {
      Id = id;
      Name = name;
      Description = description;
    }

    public ApiReportModel(SubjectReportTemplateDataSet.SubjectReportTemplateRow report)
    {
      Id = report.SubjectReportTemplateId;
      // Typed DataSet column accessors throw when the column holds DBNull, so the null checks turn
      // missing names and descriptions into empty strings.
      Name = report.IsDisplayNameNull() ? "" : report.DisplayName;
      Description = report.IsDescriptionNull() ? "" : report.Description;
    }

    public ApiReportModel(IDescriptiveEntity report)
    {
      Id = report.EntityId;
      Name = report.Name;
      Description = report.Description;
    }
  }
}
