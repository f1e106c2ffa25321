/*
 * Static pass-through from callers to SubjectMedicationDAO for one subject medication: audit
 * history, loading, saving and deleting. Only SelectData adds a step, wrapping the loaded data set
 * in a SubjectMedication for the given user.
 */
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.Subjects
{
	/// <summary>
	///		This is the business layer for subject medications.
	/// </summary>
    public sealed class SubjectMedicationManager
	{
        /// <summary>
        /// Private so the class, which holds only static members, cannot be instantiated.
        /// </summary>
        private SubjectMedicationManager()
        {
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="SubjectMedicationManager"]/Method[@name="SelectAuditInfo(int)"]/*' />
		public static AuditLogDataSet SelectAuditInfo(int subjectMedicationId)
		{
            AuditLogDataSet dataSet = SubjectMedicationDAO.SelectAuditInfo(subjectMedicationId);
            
            return dataSet;
		}


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="SubjectMedicationManager"]/Method[@name="SelectData(int, int)"]/*' />
		public static SubjectMedication SelectData(int userId, int subjectMedicationId)
		{
            SubjectMedicationDataSet dataSet = SubjectMedicationDAO.SelectData(subjectMedicationId);

            // The DAO result goes straight into the SubjectMedication constructor, so whatever
            // that constructor requires of the data set applies to this result.
            return new SubjectMedication(userId, dataSet);
		}


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="SubjectMedicationManager"]/Method[@name="UpdateData(SubjectMedicationDataSet)"]/*' />
        public static void UpdateData(SubjectMedicationDataSet dataSet)
        {
            // The data set is passed on as given; no row of it is checked here.
            SubjectMedicationDAO.UpdateData(dataSet);
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="SubjectMedicationManager"]/Method[@name="Delete(int, int, string)"]/*' />
        public static void Delete(int subjectMedicationId, int userId, string changeReason)
        {
            SubjectMedicationDAO.Delete(subjectMedicationId, userId, changeReason);
        }
	}
}
