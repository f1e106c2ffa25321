/*
 * Supplies the customization hooks that SubjectMedicationDAO consults. DeleteCustom and SaveCustom
 * return false, so Delete and Save always continue on their standard paths, and GetLoadOptions
 * passes load-option selection to the default builder.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using CymeVik.Business.Subjects;
using System.Linq.Expressions;
using CymeVik.Business.Security;
namespace CymeVik.Business.Data.Dao.Subjects
{
    public static partial class SubjectMedicationDAO
    {
        #region Partial Methods

		private static bool DeleteCustom(Int32 subjectMedicationId, SqlContext context) 
		{
			return false;
		}
		
        /// <summary>
        /// The result depends only on childDepth, which GetDefaultLoadOptions clamps.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(String sourceMethod, Int32 childDepth)
        {
            return (GetDefaultLoadOptions(childDepth));
        }

		private static bool SaveCustom(SubjectMedication obj, SqlContext context) 
		{
			return false;
		}

        #endregion
    }
}
