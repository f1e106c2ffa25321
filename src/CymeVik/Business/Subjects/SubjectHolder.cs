/*
 * Gathers the datasets that one subject's data entry works on: the subject list, the subject's
 * medications and the subject's variable dataset. It also exposes the dataset handed to the
 * constructor, which reaches the base class and is read back through the inherited
 * DataEntryDataSet. The group set expression is built from the subject variable dataset on first
 * read and then cached.
 */
using CymeVik.Core;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;
using CymeVik.Business.Variables;


namespace CymeVik.Business.Subjects
{
  /// <summary>
  /// Contains variable and selection information for an individual subject data entry situation.
  /// </summary>
  public sealed class SubjectHolder : DataEntryEntity
  {
    /// <summary>Subject list dataset.</summary>
    private SubjectDataEntryListDataSet mSubjectListDataSet;

    /// <summary>Subject medications dataset.</summary>
    private SubjectMedicationDataSet mSubjectMedicationDataSet;

    private VariableDataEntryDataSet _subjectVariableDataSet;

    /// <summary>
    /// Cache for SubjectVariableGroupSetExpression. Assigning SubjectVariableDataSet after the
    /// first read does not clear it, so the expression keeps reflecting the dataset it was first
    /// built from.
    /// </summary>
    private VariableExpression _subjectVariableGroupSetExpression = null;

    public SubjectDataEntryListDataSet SubjectListDataSet
    {
      get { return mSubjectListDataSet; }
      set { mSubjectListDataSet = value; }
    }

    public SubjectMedicationDataSet SubjectMedicationDataSet
    {
      get { return mSubjectMedicationDataSet; }
      set { mSubjectMedicationDataSet = value; }
    }

    public VariableDataEntryDataSet SubjectVariableDataSet
    {
      get { return _subjectVariableDataSet; }
      set { _subjectVariableDataSet = value; }
    }

    public VariableExpression SubjectVariableGroupSetExpression
    {
      get
      {
        // A null result from the helper leaves the field null, so the next read calls the helper
        // again.
        if (_subjectVariableGroupSetExpression == null)
        {
          _subjectVariableGroupSetExpression =
            DataEntryEntity.GetVariableGroupSetExpression(_subjectVariableDataSet);
        }

        return _subjectVariableGroupSetExpression;
      }
    }

    public VariableDataEntryDataSet ProjectSubjectVariableDataSet
    {
      get { return DataEntryDataSet; }
    }

    public SubjectHolder(VariableDataEntryDataSet dataEntryDataSet)
      : base(false, dataEntryDataSet)
    {
    }
  }
}
