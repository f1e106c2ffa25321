/*
 * Carries one stratification factor value of a subject: the variable group and its revision, the
 * variable, and the value as text. All four values are set through the single constructor, and the
 * class is marked Serializable.
 */
using System;
using CymeVik.Common.Core;

namespace CymeVik.Business.Subjects
{
    [Serializable]
    public class SubjectStratificationFactorValue
    {
        public int VariableGroupId { get; set; }
        public int Revision { get; set; }
        public int VariableId { get; set; }
        public string Value { get; set; }

        public SubjectStratificationFactorValue(int variableGroupId, int revision, int variableId, string value)
        {
            VariableGroupId = variableGroupId;
            Revision = revision;
            VariableId = variableId;
            Value = value;
        }
    }
}
