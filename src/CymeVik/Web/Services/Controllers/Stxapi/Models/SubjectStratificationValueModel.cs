/*
 * Carries one stratification value for a subject, identified by variable group, page revision and
 * variable id, copied as-is from the business object. The parameterless constructor leaves every
 * field at its default.
 */
using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class SubjectStratificationValueModel
    {
        public int VariableGroupId { get; set; }
        public int Revision { get; set; }
        public int VariableId { get; set; }
        public string Value { get; set; }

        public SubjectStratificationValueModel()
        {
        }

        public SubjectStratificationValueModel(SubjectStratificationFactorValue businessObject)
        {
            VariableGroupId = businessObject.VariableGroupId;
            Revision = businessObject.Revision;
            VariableId = businessObject.VariableId;
            Value = businessObject.Value;
        }
    }
}
